namespace RalnoVan.WiFi.Windows.NativeWiFi {
    using RalnoVan.WiFi.Enums;
    using RalnoVan.WiFi.Extensions;
    using RalnoVan.WiFi.Models;
    using RalnoVan.WiFi.Native;
    using RalnoVan.WiFi.Windows.NativeWiFi.Extensions;
    using System.Collections.Generic;
    using System.Linq;

    public partial class WlanScanner {
        private const byte RsnElementId = 48;

        /// <summary>
        /// One reading from a BSS entry: channel and band from the centre frequency, signal in
        /// dBm, rates, phy type and security. Security comes from the adapter's network list for
        /// the SSID; without an entry there it follows the privacy bit and the RSN element. An
        /// entry without a 6-byte BSSID gives null.
        /// </summary>
        private RawNetworkData CreateRawNetworkData(string ssid, Wlan.WlanBssEntryN bssEntry) {
            var baseEntry = bssEntry.BaseEntry;
            if (baseEntry.dot11Bssid.Bytes == null || baseEntry.dot11Bssid.Bytes.Length != 6) {
                return null;
            }
            var bssid = new MacAddress(baseEntry.dot11Bssid.Bytes);
            var connected = this._currentlyConnectedMacAddress != null && this._currentlyConnectedMacAddress.CompareTo(bssid) == 0;
            var rawNetworkData = new RawNetworkData((int)baseEntry.chCenterFrequency.ToMhz(), (int)baseEntry.chCenterFrequency.ToChannel(), connected) {
                ItsBssid = bssid,
                ItsSsid = ssid,
                ItsRssi = this.GetRssi(bssEntry),
                ItsNetworkType = this.GetNetworkType(bssEntry),
                ItsInformationElements = bssEntry.IEs,
                ItsTimestamp = this._scanTime
            };

            var settings = rawNetworkData.ItsPhyTypeSettings;
            settings.ItsPrimaryChannel = baseEntry.chCenterFrequency.ToChannel();
            settings.ChannelBand = baseEntry.chCenterFrequency.ToBand();
            settings.OperationalFrequencyInMhz = baseEntry.chCenterFrequency.ToMhz();
            var phyType = baseEntry.dot11BssPhyType.ToWlanPhyType();
            settings.SetSupportedPhyTypes(new[] { phyType });
            var rates = new List<double>();
            baseEntry.wlanRateSet.Rates.UpdateRatesIn500KbpsUnits(rates, phyType == WlanPhyType.Dot11N);
            settings.SetRates(rates.Where(r => r > Constants.INDECATOR_OF_SYSTEM_ERROR));

            var network = this._wlanInterface.GetAvailableNetworkList().Where(n => SsidOf(n.dot11Ssid) == ssid).ToList();
            settings.ItsSecurityAuthentication = network.Count > 0
                ? network[0].ToWlanAuthentication()
                : this.ResolveSecurityForWEPOrOpen(baseEntry.capabilityInformation, HasElement(bssEntry.IEs, RsnElementId));
            rawNetworkData.ItsSecurityString = settings.ItsSecurityAuthentication.ToString();
            return rawNetworkData;
        }

        private static string SsidOf(Wlan.Dot11Ssid ssid) {
            return Constants.GetEncoding().GetString(ssid.SSID, 0, (int)ssid.SSIDLength).Replace('\0', ' ').Trim();
        }

        /// <summary>
        /// Walks the information elements (id, length, data); a truncated element ends the walk.
        /// </summary>
        private static bool HasElement(byte[] ies, byte elementId) {
            var position = 0;
            while (ies != null && position + 2 <= ies.Length) {
                if (ies[position] == elementId) {
                    return true;
                }
                position += 2 + ies[position + 1];
            }
            return false;
        }
    }
}
