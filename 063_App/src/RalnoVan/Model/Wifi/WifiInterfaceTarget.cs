using System;
using System.Net.NetworkInformation;

namespace RalnoVan.Model.Wifi
{
    /// <summary>
    /// One Wi-Fi adapter a monitor found and a collector reads: its identity, its network
    /// interface (null once the adapter is gone) and its native WLAN interface (null for
    /// adapters read another way).
    /// </summary>
    public abstract class WifiInterfaceTarget
    {
        public abstract Guid MyGuid { get; }

        public abstract string MyInterfaceDescription { get; }

        public abstract NetworkInterface MyNetworkInterface { get; }

        public abstract ManagedWifi.WlanInterface MyWlanInterface { get; }

        // The classic scanner's names for the same values.
        public NetworkInterface ItsNetworkInterface
        {
            get { return MyNetworkInterface; }
        }

        public ManagedWifi.WlanInterface ItsWlanInterface
        {
            get { return MyWlanInterface; }
        }
    }
}
