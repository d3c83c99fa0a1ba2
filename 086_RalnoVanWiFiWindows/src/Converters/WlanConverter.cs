using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Windows.IoctlNdis;
using RalnoVan.WiFi.Windows.NativeWiFi;
using System.Linq;

namespace RalnoVan.WiFi.Windows.Converters
{
    /// <summary>
    /// Defines conversions between NativeWiFi enums (from <see cref="RalnoVan.WiFi.Windows.NativeWiFi.Wlan"/> class)
    /// and RalnoVan <see cref="RalnoVan.WiFi.Enums"/> enums.
    /// </summary>
    public static class WlanConverter
    {

        /// <summary>
        /// Converts the BssType to a string.
        /// </summary>
        /// <param name="bssType">Type of the BSS.</param>
        public static string ConvertToString(Wlan.Dot11BssType bssType)
        {
            // Any value outside the three listed, including an undefined cast, gives "Unknown".
            return bssType switch
            {
                Wlan.Dot11BssType.Independent => "Ad Hoc",
                Wlan.Dot11BssType.Infrastructure => "Infrastructure",
                Wlan.Dot11BssType.Any => "Any",
                _ => "Unknown",
            };
        }

        /// <summary>
        /// Returns the equivalent RalnoVan WLAN Auth value of a NativeWiFi authentication value
        /// </summary>
        /// <param name="toConvert">NativeWiFi authentication value to convert</param>
        /// <returns>WlanAuthentication value</returns>
        public static WlanAuthentication ToWlanAuthentication(this Wlan.Dot11AuthAlgorithm toConvert)
        {
            return toConvert switch
            {
                Wlan.Dot11AuthAlgorithm.IEEE80211_Open => WlanAuthentication.Open,
                Wlan.Dot11AuthAlgorithm.IEEE80211_SharedKey => WlanAuthentication.Shared,
                Wlan.Dot11AuthAlgorithm.WPA => WlanAuthentication.WPA,
                Wlan.Dot11AuthAlgorithm.WPA_PSK => WlanAuthentication.WPAPSK,
                Wlan.Dot11AuthAlgorithm.RSNA => WlanAuthentication.RSNA,
                Wlan.Dot11AuthAlgorithm.RSNA_PSK => WlanAuthentication.RSNAPSK,
                _ => WlanAuthentication.Other,
            };
        }

        /// <summary>
        /// Returns the equivalent RalnoVan WLAN Phy value of a NativeWiFi physical type value
        /// </summary>
        /// <param name="toConvert">NativeWiFi physical type value to convert</param>
        /// <returns>WlanPhyType value</returns>
        public static WlanPhyType ToWlanPhyType(this Wlan.Dot11PhyType toConvert)
        {
            return toConvert switch
            {
                Wlan.Dot11PhyType.ERP => WlanPhyType.ERP,
                Wlan.Dot11PhyType.OFDM => WlanPhyType.OFDM,
                Wlan.Dot11PhyType.DSSS => WlanPhyType.DSS,
                Wlan.Dot11PhyType.IsPresence => WlanPhyType.FHSS,
                Wlan.Dot11PhyType.HRDSSS => WlanPhyType.HRDSSS,
                Wlan.Dot11PhyType.OFDM24 => WlanPhyType.OFDM24,
                Wlan.Dot11PhyType.VHT => WlanPhyType.VHT,
                Wlan.Dot11PhyType.IS => WlanPhyType.Unknown,
                _ => WlanPhyType.Unknown,
            };
        }

        /// <summary>
        /// Returns the equivalent RalnoVan WLAN Phy value of an Ndis physical type value
        /// </summary>
        /// <param name="toConvert">Ndis physical type value to convert</param>
        /// <returns>WlanPhyType value</returns>
        public static WlanPhyType ToWlanPhyType(this NdisNetworkType toConvert)
        {
            return toConvert switch
            {
                NdisNetworkType.Ndis80211Ds => WlanPhyType.DSS,
                NdisNetworkType.Ndis80211Fh => WlanPhyType.FHSS,
                NdisNetworkType.Ndis80211Ofdm24 => WlanPhyType.OFDM24,
                NdisNetworkType.Ndis80211Ofdm5 => WlanPhyType.OFDM,
                NdisNetworkType.Ndis80211NetworkTypeMax => WlanPhyType.OFDM,
                _ => WlanPhyType.Unknown,
            };
        }

        /// <summary>
        /// Returns the equivalent RalnoVan WLAN Encryption value of a NativeWiFi encryption value
        /// </summary>
        /// <param name="toConvert">NativeWiFi encryption value to convert</param>
        /// <returns>WlanEncryption value</returns>
        [System.Obsolete("Use SecurityConverters.ToWlanEncryption() method from cross-platform RalnoVan.WiFi modules")]
        public static WlanEncryption ToWlanEncryption(this Wlan.Dot11CipherAlgorithm toConvert)
        {
            // Case order does not affect the result. Default applies only to values with no label,
            // including undefined numeric casts.
            switch (toConvert)
            {
                default:
                    return WlanEncryption.Other;
                case Wlan.Dot11CipherAlgorithm.TKIP:
                    return WlanEncryption.TKIP;
                case Wlan.Dot11CipherAlgorithm.WEP104:
                case Wlan.Dot11CipherAlgorithm.WEP40:
                case Wlan.Dot11CipherAlgorithm.WEP:
                    return WlanEncryption.WEP;
                // CCMP is reported as WPA2 and not as a cipher name.
                case Wlan.Dot11CipherAlgorithm.CCMP:
                    return WlanEncryption.WPA2;
                case Wlan.Dot11CipherAlgorithm.None:
                    return WlanEncryption.None;
            }
        }

        /// <summary>
        /// Returns the equivalent RalnoVan WLAN Encryption value from a cipher algorithm represented by a string
        /// </summary>
        /// <param name="toConvert">Dot11CipherAlgorithm as String</param>
        /// <returns>WlanEncryption value</returns>
        public static WlanEncryption ToWlanEncryption(string toConvert)
        {
            switch (toConvert)
            {
                case null:
                    return WlanEncryption.Other;
                case "None":
                    return WlanEncryption.None;
                // A type pattern never matches null, so the explicit null case above only makes
                // that result visible. "WEP40", "WEP104" and "IHVEncryption" all map to WEP.
                case string my when my.StartsWith("WEP") || my == "IHVEncryption":
                    return WlanEncryption.WEP;
                case "TKIP":
                    return WlanEncryption.TKIP;
                // This follows the "TKIP" case. Any name starting with "WPA" maps to WPA, but
                // "CCMP" is matched exactly and maps to WPA2.
                case string my when my.StartsWith("WPA"):
                    return WlanEncryption.WPA;
                case "CCMP":
                    return WlanEncryption.WPA2;
                default:
                    return WlanEncryption.Other;
            }
        }

        /// <summary>
        /// Returns the equivalent RalnoVan WLAN Authentication value of a NativeWiFi encryption value
        /// </summary>
        /// <param name="toConvert">NativeWiFi authentication value to convert</param>
        /// <returns>WlanAuthentication value</returns>
        [System.Obsolete("Use SecurityConverters.ToWlanAuthentication() method from cross-platform RalnoVan.WiFi modules")]
        public static WlanAuthentication ToWlanAuthentication(string toConvert)
        {
            switch (toConvert)
            {
                case null:
                    return WlanAuthentication.Other;
                // Matching is case-sensitive, and StartsWith here uses the current culture.
                // "WEP40" and "WEP104" both map to WEP.
                case string my when my.StartsWith("WEP") || my == "IHV":
                    return WlanAuthentication.WEP;
                // Patterns are tested top to bottom, so the PSK and None variants must stay above
                // the bare "RSNA" and "WPA" cases or they would never be reached. For example,
                // "RSNA_PSK" gives RSNAPSK, "RSNA" gives RSNA and "WPA_None" gives WPANone.
                case string my when my.StartsWith("RSNA") && my.EndsWith("PSK"):
                    return WlanAuthentication.RSNAPSK;
                case string my when my.StartsWith("RSNA"):
                    return WlanAuthentication.RSNA;
                case string my when my.StartsWith("WPA") && my.EndsWith("PSK"):
                    return WlanAuthentication.WPAPSK;
                case string my when my.StartsWith("WPA") && my.EndsWith("None"):
                    return WlanAuthentication.WPANone;
                case string my when my.StartsWith("WPA"):
                    return WlanAuthentication.WPA;
                case "Shared":
                    return WlanAuthentication.Shared;
                case "Open":
                    return WlanAuthentication.Open;
                default:
                    return WlanAuthentication.Other;
            }
        }

        /// <summary>
        /// Returns a privacy field value combining the WlanAuthentication and WlanEncryption enums
        /// </summary>
        /// <param name="authentication">WlanAuthentication value to convert</param>
        /// <param name="encryption">WlanEncryption value to convert</param>
        /// <returns>Privacy string value</returns>
        [System.Obsolete("Use SecurityConverters.CreatePrivacyString() method from cross-platform RalnoVan.WiFi modules")]
        public static string CreatePrivacyString(WlanAuthentication authentication, WlanEncryption encryption)
        {
            // Each Replace sees the result of the one before it, so the order of these steps
            // matters. "CCMP" becomes "WPA2" before the collapse steps that look for "WPA2", so a
            // name containing "WPACCMP" ends as "WPA2". The string always holds at least "_", so
            // the "Unknown" branch cannot be reached from here.
            string returnValue = $"{authentication}_{encryption}";
            if (encryption == WlanEncryption.WEP)
            {
                // With WEP encryption every "WEP" is removed, including one in the authentication
                // name. For example, Shared with WEP gives "Shared_WEP" and then "Shared_".
                returnValue = returnValue.Replace("WEP", "");
            }
            returnValue = returnValue.Replace("_WEP", "");
            returnValue = returnValue.Replace("CCMP", "WPA2");
            returnValue = returnValue.Replace("WPAWPA2", "WPA2");
            returnValue = returnValue.Replace("RSNAWPA2", "WPA2");
            returnValue = returnValue.Replace("RSNAWPA", "WPA");
            returnValue = returnValue.Replace("IHV_WEP", "WEP");
            if (string.IsNullOrEmpty(returnValue))
            {
                returnValue = "Unknown";
            }
            return returnValue;
        }

        /// <summary>value and text pair for converting.</summary>
        public struct ValueString
        {
            /// <summary>
            /// These fields are internal, so code outside this assembly reads Text only through
            /// FindValueString. A default ValueString has Value 0 and null Text.
            /// </summary>
            internal readonly string Text;
            internal readonly int Value;

            internal ValueString(int val, string txt)
            {
                Value = val;
                Text = txt;
            }
        }

        /// <summary>
        /// The keys must be unique, because FindValueString returns the first match. For example,
        /// FindValueString(InfrastructureText, 0x01) returns "Ad hoc".
        /// </summary>
        public static readonly ValueString[] InfrastructureText = new ValueString[]
        {
            new ValueString(0x01, "Ad hoc"),
            new ValueString(0x00, "Infrastructure"),
            new ValueString(0x02, "Unknown/Any"),
        };

        public static readonly ValueString[] NetworkTypeText = new ValueString[]
        {
            new ValueString(0x003, "802.11b"),
            new ValueString(0x002, "802.11g"),
            new ValueString(0x001, "802.11a"),
        };

        /// <summary>
        /// Find the text for a value in an array of value strings.
        /// </summary>
        /// <param name="strings">An array of ValueString items.</param>
        /// <param name="value">The value to find within the array.</param>
        /// <returns>Returns the text that is associated with the value.
        /// Returns null if the value is not found within the array.</returns>
        public static string FindValueString(ValueString[] strings, int value)
        {
            // This is a linear scan. An empty array, or a value that is not present, gives null,
            // and a null array throws.
            for (int index = 0; index < strings.Length; index += 1)
            {
                int key = strings[index].Value;
                if (value == key)
                {
                    return strings[index].Text;
                }
            }
            return null;
        }
    }
}
