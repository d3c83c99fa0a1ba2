using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using ManagedWifi.Wlan;
using RalnoVan.Model.Wifi;
using RalnoVan.Wifi;

namespace RalnoVan.Model.Network
{
    /// <summary>
    /// The conversions and lookups the network factories and NetworkManager share: those of the
    /// Wi-Fi model's WifiUtilities, the access points' colours of NetworkViewUtilities, the vendor
    /// table and the aliases.
    /// </summary>
    public static class NetworkUtilities
    {
        public static Color[] ApColors { get { return NetworkViewUtilities.ApColors; } }

        public static List<Color> UsedColors { get { return NetworkViewUtilities.UsedColors; } }

        public static bool IsXp()
        {
            return WifiUtilities.IsXp();
        }

        public static void ConvertToMbs(ushort[] rates, List<double> rateList, bool isTypeN)
        {
            WifiUtilities.ConvertToMbs(rates, rateList, isTypeN);
        }

        public static int ComputeRssi(uint linkQuality)
        {
            return WifiUtilities.ComputeRssi(linkQuality);
        }

        public static uint ConvertToChannel(uint frequencyKhz)
        {
            return WifiUtilities.ConvertToChannel(frequencyKhz);
        }

        public static string CreatePrivacyString(Dot11AuthAlgorithm authentication, Dot11CipherAlgorithm cipher)
        {
            return WifiUtilities.CreatePrivacyString(authentication, cipher);
        }

        public static string ConvertToString(Dot11BssType bssType)
        {
            return WifiUtilities.ConvertToString(bssType);
        }

        /// <summary>The vendor table, loaded from the OUI list.</summary>
        public static AdapterVendors CreateVendorLookup()
        {
            AdapterVendors vendors = new AdapterVendors();
            vendors.LoadFromOui();
            return vendors;
        }

        /// <summary>
        /// The access point's SSID; a second one of that SSID in the list gets " (2)", and so on.
        /// </summary>
        public static string CreateAlias(AccessPoint accessPoint, BindingList<AccessPoint> accessPoints)
        {
            int sameSsid = 0;
            foreach (AccessPoint other in accessPoints)
            {
                if (other.Ssid == accessPoint.Ssid && !other.Equals(accessPoint))
                    sameSsid++;
            }
            return sameSsid == 0 ? accessPoint.Ssid : accessPoint.Ssid + " (" + (sameSsid + 1) + ")";
        }
    }
}
