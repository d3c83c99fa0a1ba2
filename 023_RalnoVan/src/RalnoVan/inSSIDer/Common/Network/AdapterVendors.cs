using System;

namespace RalnoVan.inSSIDer.Common.Network
{
    /// <summary>
    /// Looks up an access point's maker by the first three octets of its address. No OUI table
    /// ships with the program here, so every lookup answers an empty string, as an unknown prefix
    /// does.
    /// </summary>
    public sealed class AdapterVendors
    {
        private static readonly AdapterVendors Instance = new AdapterVendors();

        private AdapterVendors()
        {
        }

        public static AdapterVendors GetInstance()
        {
            return Instance;
        }

        public string GetVendor(string macAddress)
        {
            return string.Empty;
        }
    }
}
