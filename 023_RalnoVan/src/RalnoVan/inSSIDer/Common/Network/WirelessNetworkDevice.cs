using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ManagedWifi;
using ManagedWifi.Wlan;

namespace RalnoVan.inSSIDer.Common.Network
{
    /// <summary>
    /// One Wi-Fi adapter. It scans and lists networks through its WLAN interface and reports only
    /// the BSS entries that interface reports.
    /// </summary>
    public class WirelessNetworkDevice
    {
        private readonly WlanInterface _wlanInterface;

        public WirelessNetworkDevice(WlanInterface wlanInterface)
        {
            _wlanInterface = wlanInterface;
        }

        /// <summary>
        /// The adapter's description, as the adapter list shows it.
        /// </summary>
        public string Driver
        {
            get { return _wlanInterface.InterfaceDescription; }
        }

        /// <summary>
        /// The adapter's identity, kept in the settings to pick the same adapter next time.
        /// </summary>
        public string HwAddress
        {
            get { return _wlanInterface.InterfaceGuid.ToString(); }
        }

        internal WlanInterface WlanInterface
        {
            get { return _wlanInterface; }
        }

        /// <summary>
        /// Only adapters that need their scan wrapped in an auto-release pool say so; a WLAN
        /// interface does not.
        /// </summary>
        public bool RequiresAutoReleaseWrap
        {
            get { return false; }
        }

        public void WrapAutoRelease(Action scan)
        {
            scan();
        }

        public void Scan()
        {
            _wlanInterface.Scan();
        }

        /// <summary>
        /// The networks the given adapter found in its last scan, one reading per BSSID, stamped
        /// now. The security comes from the available-network entry of the same SSID.
        /// </summary>
        public IEnumerable<NetworkData> GetNetworks(WirelessNetworkDevice device)
        {
            DateTime now = DateTime.Now;
            WlanAvailableNetwork[] availableNetworks = device._wlanInterface.GetAvailableNetworkList(WlanGetAvailableNetworkFlags.IncludeAllManualHiddenProfiles);
            var networks = new List<NetworkData>();

            foreach (WlanBssEntryN bssEntry in device._wlanInterface.GetNetworkBssList())
            {
                WlanBssEntry entry = bssEntry.BaseEntry;
                string ssid = SsidOf(entry.dot11Ssid);
                var data = new NetworkData
                {
                    Timestamp = now,
                    HwAddress = string.Join(":", entry.dot11Bssid.Select(b => b.ToString("X2")).ToArray()),
                    Ssid = ssid,
                    Rssi = entry.rssi,
                    SignalQuality = entry.linkQuality,
                    Frequency = entry.chCenterFrequency / 1000.0,
                    Channel = ConvertToChannel(entry.chCenterFrequency / 1000),
                    MaxRate = (entry.wlanRateSet.Rates == null || entry.wlanRateSet.Rates.Length == 0)
                        ? 0
                        : entry.wlanRateSet.Rates.Max(r => (r & 0x7FFF) / 2.0),
                    NetworkType = entry.dot11BssType == Dot11BssType.Infrastructure
                        ? NetworkType.Infrastructure
                        : (entry.dot11BssType == Dot11BssType.Independent ? NetworkType.Adhoc : NetworkType.Unknown)
                };

                foreach (WlanAvailableNetwork network in availableNetworks)
                {
                    if (SsidOf(network.dot11Ssid) != ssid)
                        continue;

                    NetworkSecurity cipher = ToSecurity(network.dot11DefaultCipherAlgorithm);
                    switch (network.dot11DefaultAuthAlgorithm)
                    {
                        case Dot11AuthAlgorithm.RSNA:
                        case Dot11AuthAlgorithm.RSNA_PSK:
                            data.RsnNetworkSecurity = cipher;
                            break;
                        case Dot11AuthAlgorithm.WPA:
                        case Dot11AuthAlgorithm.WPA_PSK:
                        case Dot11AuthAlgorithm.WPA_None:
                            data.WpaNetworkSecurity = cipher;
                            break;
                        default:
                            // Open or shared-key networks may still use WEP.
                            if (cipher == NetworkSecurity.WEP)
                                data.WpaNetworkSecurity = data.RsnNetworkSecurity = cipher;
                            break;
                    }
                    break;
                }

                networks.Add(data);
            }

            return networks;
        }

        public override string ToString()
        {
            return Driver;
        }

        /// <summary>
        /// The channel of a centre frequency in MHz: 2.4 GHz channels 1-14, 5 GHz and 6 GHz
        /// channels by their 5 MHz steps; 0 for any other frequency.
        /// </summary>
        public static uint ConvertToChannel(uint frequencyInMhz)
        {
            if (frequencyInMhz == 2484)
                return 14;
            if (frequencyInMhz >= 2412 && frequencyInMhz <= 2472)
                return (frequencyInMhz - 2407) / 5;
            if (frequencyInMhz >= 5000 && frequencyInMhz < 5900)
                return (frequencyInMhz - 5000) / 5;
            if (frequencyInMhz >= 5955 && frequencyInMhz <= 7115)
                return (frequencyInMhz - 5950) / 5;
            return 0;
        }

        private static NetworkSecurity ToSecurity(Dot11CipherAlgorithm cipher)
        {
            switch (cipher)
            {
                case Dot11CipherAlgorithm.CCMP:
                    return NetworkSecurity.CCMP;
                case Dot11CipherAlgorithm.TKIP:
                    return NetworkSecurity.TKIP;
                case Dot11CipherAlgorithm.WEP:
                case Dot11CipherAlgorithm.WEP40:
                case Dot11CipherAlgorithm.WEP104:
                    return NetworkSecurity.WEP;
                default:
                    return NetworkSecurity.None;
            }
        }

        private static string SsidOf(Dot11Ssid ssid)
        {
            return ssid.SSID == null ? string.Empty : Encoding.UTF8.GetString(ssid.SSID, 0, (int)ssid.SSIDLength);
        }
    }
}
