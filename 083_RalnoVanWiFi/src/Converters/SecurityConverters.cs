/*
 * Maps cipher and authentication names onto the WlanEncryption and WlanAuthentication enums, and
 * turns those enums back into display strings. Each parser accepts several spellings per value,
 * such as WLAN_* constant names and shorter forms. Matching is exact and case-sensitive, and
 * unmatched text falls back to None or Open. CreatePrivacyString joins an authentication and an
 * encryption value and collapses variants into short labels. ToSecurityString reads the
 * authentication from PhyTypeSettings and picks a label for it.
 */
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;

namespace RalnoVan.WiFi.Converters
{
    public static class SecurityConverters
    {
        /// <summary>
        /// A null string matches no case and so returns None, the same as unknown text.
        /// </summary>
        public static WlanEncryption ToWlanEncryption(this string toConvert)
        {
            switch (toConvert)
            {
                case "WLAN_CIPHER_ALGO_WEP40":
                case "WPA_USE_WEP40_FOR_ENCRYPTION":
                case "WEP40":
                    return WlanEncryption.WEP40;
                case "WLAN_CIPHER_ALGO_WEP104":
                case "WEP104":
                    return WlanEncryption.WEP104;
                case "WLAN_CIPHER_ALGO_WEP":
                case "WEP":
                    return WlanEncryption.WEP;
                case "WLAN_CIPHER_ALGO_TKIP":
                case "TKIP":
                    return WlanEncryption.TKIP;
                case "WLAN_CIPHER_ALGO_TKIP_160":
                case "TKIP160":
                    return WlanEncryption.TKIP160;
                case "WLAN_CIPHER_ALGO_CCMP":
                case "CCMP":
                    return WlanEncryption.CCMP;
                case "WLAN_CIPHER_ALGO_CCMP_256":
                case "CCMP256":
                    return WlanEncryption.CCMP256;
                case "WLAN_CIPHER_ALGO_GCMP":
                case "GCMP":
                    return WlanEncryption.GCMP;
                case "WLAN_CIPHER_ALGO_GCMP_256":
                case "GCMP256":
                    return WlanEncryption.GCMP256;
                case "WLAN_CIPHER_ALGO_IHV_END":
                case "IHV_END":
                    return WlanEncryption.IHVEnd;
                case "WLAN_CIPHER_ALGO_IHV_START":
                case "IHV_START":
                    return WlanEncryption.IHVStart;
                default:
                    return WlanEncryption.None;
            }
        }

        public static string CreatePrivacyString(WlanAuthentication authentication, WlanEncryption encryption)
        {
            // The replacement order matters. Given RSNAIHVStart with CCMP, the string
            // "RSNAIHVStart:CCMP" first becomes "WPA2IHVStart:CCMP" and then "WPA2:CCMP".
            string privacyString = authentication.ToString() + ":" + encryption.ToString();
            privacyString = privacyString.Replace("WPA2PSK", "WPA2");
            privacyString = privacyString.Replace("Open", string.Empty);
            // RSNA is rewritten before the IHV replacements below, so that RSNAIHVStart and
            // RSNAIHVEnd reach the WPA2IHV forms those replacements collapse.
            privacyString = privacyString.Replace("RSNA", "WPA2");
            // Removing None also shortens names that contain it, so WPANone becomes WPA and
            // WPA2None becomes WPA2.
            privacyString = privacyString.Replace("None", string.Empty);
            privacyString = privacyString.Replace("WPAPSK", "WPA");
            privacyString = privacyString.Replace("WEP40", "WEP");
            privacyString = privacyString.Replace("WPA2IHVStart", "WPA2");
            privacyString = privacyString.Replace("WEP104", "WEP");
            privacyString = privacyString.Replace("WPA2IHVEnd", "WPA2");
            // Strips the colon left behind when one side was emptied, so "Open:CCMP" becomes
            // "CCMP". An Open and None pair ends up empty and is reported as "None".
            privacyString = privacyString.Trim(new[] { ':' });
            if (string.IsNullOrEmpty(privacyString))
                privacyString = "None";

            return privacyString;
        }

        public static string ToSecurityString(this PhyTypeSettings phyTypeSettings)
        {
            var security = phyTypeSettings.ToWlanAuthentication();
            // Only WPA2None, RSNA, WPA2PSK and Open use VendorFactory labels. WPAPSK, WPA and WEP
            // return their own enum names, and every other value, WPANone and the IHV variants
            // included, returns the enum name "Open".
            switch (security)
            {
                case WlanAuthentication.WPA2None:
                    return VendorFactory.WPA2Personal;
                case WlanAuthentication.RSNA:
                    return VendorFactory.WPAWPA2Enterprise;
                case WlanAuthentication.WPA2PSK:
                    return VendorFactory.WPAWPA2Personal;
                case WlanAuthentication.WPAPSK:
                    return WlanAuthentication.WPAPSK.ToString();
                case WlanAuthentication.WPA:
                    return WlanAuthentication.WPA.ToString();
                case WlanAuthentication.WEP:
                    return WlanAuthentication.WEP.ToString();
                case WlanAuthentication.Open:
                    return VendorFactory.Open;
                default:
                    return WlanAuthentication.Open.ToString();
            }
        }

        /// <summary>
        /// Accepts WLAN_AUTH_ALGO_* names, bare enum names and "LABEL:phy" forms. A null or
        /// unmatched string returns Open.
        /// </summary>
        public static WlanAuthentication ToWlanAuthentication(this string toConvert)
        { 
            switch (toConvert)
            {
                case "WLAN_AUTH_ALGO_IHV_END":
                case "IHV_END":
                    return WlanAuthentication.IHVEnd;
                case "WLAN_AUTH_ALGO_IHV_START":
                case "IHV_START":
                    return WlanAuthentication.IHVStart;
                case "WLAN_AUTH_ALGO_WPA":
                case "WPA2:IEEE80211":
                    return WlanAuthentication.WPA;
                case "WLAN_AUTH_ALGO_WPA_PSK":
                case "WPA_WPA2_PERSONAL:IEEE80211":
                    return WlanAuthentication.WPAPSK;
                case "WLAN_AUTH_ALGO_WPA_NONE":
                case "WPA2None":
                case "WPA_WPA2_PERSONAL:None":
                    return WlanAuthentication.WPANone;
                case "WLAN_AUTH_ALGO_RSNA":
                case "WPA_WPA2_ENTERPRISE:IEEE80211":
                    return WlanAuthentication.RSNA;
                case "WPAIHVEnd":
                    return WlanAuthentication.WPAIHVEnd;
                case "WPAIHVStart":
                    return WlanAuthentication.WPAIHVStart;
                case "WLAN_AUTH_ALGO_RSNA_PSK":
                case "WPA2PSK":
                case "WPA_WPA2_PERSONAL":
                    return WlanAuthentication.WPA2PSK;
                case "RSNAIHVEnd":
                    return WlanAuthentication.RSNAIHVEnd;
                case "RSNAIHVStart":
                    return WlanAuthentication.RSNAIHVStart;
                default: 
                    return WlanAuthentication.Open;
            }
        }
    }
}
