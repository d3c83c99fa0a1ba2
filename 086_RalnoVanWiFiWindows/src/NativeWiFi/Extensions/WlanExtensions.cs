using System.Collections.Generic;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Windows.NativeWiFi.Extensions
{
    /// <summary>
    /// Conversions of the native WLAN values into the Wi-Fi model's.
    /// </summary>
    public static class WlanExtensions
    {
        /// <summary>
        /// The native phy types share their numbers with WlanPhyType up to Fhss/Dsss; the rest
        /// are mapped by name, and IrBaseband (no Wi-Fi phy) is Unknown.
        /// </summary>
        public static WlanPhyType ToWlanPhyType(this Wlan.Dot11PhyType phyType)
        {
            switch (phyType)
            {
                case Wlan.Dot11PhyType.Fhss: return WlanPhyType.Fhss;
                case Wlan.Dot11PhyType.Dsss: return WlanPhyType.Dsss;
                case Wlan.Dot11PhyType.Ofdm: return WlanPhyType.Ofdm;
                case Wlan.Dot11PhyType.Hrdsss: return WlanPhyType.Hrdsss;
                case Wlan.Dot11PhyType.Erp: return WlanPhyType.Erp;
                case Wlan.Dot11PhyType.Ht: return WlanPhyType.Ht;
                case Wlan.Dot11PhyType.Vht: return WlanPhyType.Vht;
                default: return WlanPhyType.Unknown;
            }
        }

        public static NetworkType ToRalnoVanNetworkType(this Wlan.Dot11BssType bssType)
        {
            switch (bssType)
            {
                case Wlan.Dot11BssType.Infrastructure: return NetworkType.Infrastructure;
                case Wlan.Dot11BssType.Independent: return NetworkType.Independent;
                default: return NetworkType.Any;
            }
        }

        /// <summary>
        /// Adds each rate (500 kbps units, top bit the basic-rate flag) to the list in Mbps, as
        /// RawRateConverter does: 0x8002 gives 1, 108 gives 54. Its placeholders (for 802.11n, for
        /// an empty set) are system-error rates the scanner filters out.
        /// </summary>
        public static void UpdateRatesIn500KbpsUnits(this ushort[] rates, List<double> ratesInMbps, bool is80211N)
        {
            RawRateConverter.ConvertToMbs(rates ?? new ushort[0], ratesInMbps, is80211N);
        }

        /// <summary>
        /// The RSN (WPA2) algorithms are WPA2 and WPA2_PSK; Open or SharedKey with a WEP cipher is
        /// WEP.
        /// </summary>
        public static WlanAuthentication ToWlanAuthentication(this Wlan.WlanAvailableNetwork network)
        {
            bool wep = network.dot11DefaultCipherAlgorithm == Wlan.Dot11CipherAlgorithm.WEP
                || network.dot11DefaultCipherAlgorithm == Wlan.Dot11CipherAlgorithm.WEP40
                || network.dot11DefaultCipherAlgorithm == Wlan.Dot11CipherAlgorithm.WEP104;
            switch (network.dot11DefaultAuthAlgorithm)
            {
                case Wlan.Dot11AuthAlgorithm.IEEE80211_Open: return wep ? WlanAuthentication.WEP : WlanAuthentication.Open;
                case Wlan.Dot11AuthAlgorithm.IEEE80211_SharedKey: return wep ? WlanAuthentication.WEP : WlanAuthentication.SharedKey;
                case Wlan.Dot11AuthAlgorithm.WPA:
                case Wlan.Dot11AuthAlgorithm.WPA_None: return WlanAuthentication.WPA;
                case Wlan.Dot11AuthAlgorithm.WPA_PSK: return WlanAuthentication.WPA_PSK;
                case Wlan.Dot11AuthAlgorithm.RSNA: return WlanAuthentication.WPA2;
                case Wlan.Dot11AuthAlgorithm.RSNA_PSK: return WlanAuthentication.WPA2_PSK;
                default: return WlanAuthentication.Unknown;
            }
        }
    }
}
