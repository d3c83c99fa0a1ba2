using System;
using System.Linq;

namespace RalnoVan.WiFi.Windows.NativeWiFi
{
    /// <summary>
    /// One WLAN adapter, reading its lists from the ManagedWifi adapter.
    /// </summary>
    public class WlanInterface
    {
        private readonly ManagedWifi.WlanInterface _adapter;

        public WlanInterface(ManagedWifi.WlanInterface adapter)
        {
            _adapter = adapter;
        }

        public Guid InterfaceGuid { get { return _adapter.InterfaceGuid; } }

        public string InterfaceDescription { get { return _adapter.InterfaceDescription; } }

        /// <summary>
        /// Set once the adapter has been announced.
        /// </summary>
        public bool IsReported { get; set; }

        /// <summary>
        /// The adapter host reports no association, so an adapter is never connected.
        /// </summary>
        public Wlan.WlanConnectionAttributes CurrentConnection
        {
            get { return new Wlan.WlanConnectionAttributes { isState = Wlan.WlanInterfaceState.Disconnected }; }
        }

        public void Scan()
        {
            _adapter.Scan();
        }

        public Wlan.WlanBssEntryN[] GetBssEntriesN()
        {
            return _adapter.GetNetworkBssList().Select(ToBssEntryN).ToArray();
        }

        public Wlan.WlanAvailableNetwork[] GetAvailableNetworkList()
        {
            return _adapter.GetAvailableNetworkList(ManagedWifi.Wlan.WlanGetAvailableNetworkFlags.IncludeAllAdhocProfiles).Select(n => new Wlan.WlanAvailableNetwork
            {
                dot11Ssid = ToSsid(n.dot11Ssid),
                dot11DefaultAuthAlgorithm = (Wlan.Dot11AuthAlgorithm)(uint)n.dot11DefaultAuthAlgorithm,
                dot11DefaultCipherAlgorithm = (Wlan.Dot11CipherAlgorithm)(uint)n.dot11DefaultCipherAlgorithm,
                wlanSignalQuality = n.wlanSignalQuality
            }).ToArray();
        }

        private static Wlan.WlanBssEntryN ToBssEntryN(ManagedWifi.Wlan.WlanBssEntryN entry)
        {
            ManagedWifi.Wlan.WlanBssEntry b = entry.BaseEntry;
            return new Wlan.WlanBssEntryN
            {
                IEs = entry.IEs ?? new byte[0],
                BaseEntry = new Wlan.WlanBssEntry
                {
                    dot11Ssid = ToSsid(b.dot11Ssid),
                    dot11Bssid = new Wlan.Dot11MacAddress { Bytes = b.dot11Bssid },
                    dot11BssType = (Wlan.Dot11BssType)(int)b.dot11BssType,
                    dot11BssPhyType = (Wlan.Dot11PhyType)(uint)b.dot11BssPhyType,
                    rssi = b.rssi,
                    linkQuality = b.linkQuality,
                    chCenterFrequency = b.chCenterFrequency,
                    wlanRateSet = new Wlan.WlanRateSet { Rates = b.wlanRateSet.Rates ?? new ushort[0] }
                }
            };
        }

        private static Wlan.Dot11Ssid ToSsid(ManagedWifi.Wlan.Dot11Ssid ssid)
        {
            return new Wlan.Dot11Ssid { SSID = ssid.SSID ?? new byte[32], SSIDLength = ssid.SSIDLength };
        }
    }
}
