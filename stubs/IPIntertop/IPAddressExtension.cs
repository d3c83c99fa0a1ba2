// Stand-in for IPIntertop (not served by any registry here): network adapters and their link speed, read through System.Net.NetworkInformation.
using System.Collections.Generic;
using System.Net.NetworkInformation;

namespace IPIntertop
{
    /// <summary>Address family of the adapters asked for.</summary>
    public enum FAMILY
    {
        AF_INET = 2
    }

    /// <summary>One network adapter as the project reads it.</summary>
    public struct IP_ADAPTER_ADDRESSES
    {
        public string Description;

        /// <summary>Transmit link speed in bits per second; UInt64.MaxValue when unknown.</summary>
        public ulong TrasmitLinkSpeed;
    }

    public static class IPAddressExtension
    {
        /// <summary>
        /// The machine's adapters that carry the given address family, each with its description
        /// and link speed as the operating system reports them.
        /// </summary>
        public static List<IP_ADAPTER_ADDRESSES> GetAllNetworkInterfaces(FAMILY family)
        {
            var adapters = new List<IP_ADAPTER_ADDRESSES>();
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (family == FAMILY.AF_INET && !nic.Supports(NetworkInterfaceComponent.IPv4))
                    continue;
                adapters.Add(new IP_ADAPTER_ADDRESSES { Description = nic.Description, TrasmitLinkSpeed = SpeedOf(nic) });
            }
            return adapters;
        }

        private static ulong SpeedOf(NetworkInterface nic)
        {
            try
            {
                long speed = nic.Speed;
                return speed < 0 ? ulong.MaxValue : (ulong)speed;
            }
            catch (NetworkInformationException)
            {
                return ulong.MaxValue;
            }
            catch (System.NotImplementedException)
            {
                return ulong.MaxValue;
            }
        }
    }
}
