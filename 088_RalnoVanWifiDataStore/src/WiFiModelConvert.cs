using System;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// Conversions between the Wi-Fi model and the values kept in the data store.
    /// </summary>
    internal static class WiFiModelConvert
    {
        private const char SecuritySeparator = ':';

        /// <summary>
        /// Store time is UTC ticks, so rows sort and compare in time order across time zone changes.
        /// </summary>
        internal static long ConvertDateTimeToStore(DateTime time)
        {
            return time.ToUniversalTime().Ticks;
        }

        internal static DateTime ConvertDateTimeFromStore(long storeTime)
        {
            return new DateTime(storeTime, DateTimeKind.Utc).ToLocalTime();
        }

        /// <summary>
        /// A security string is an authentication name, optionally followed by ':' and a cipher name
        /// (e.g. "WPA2_PSK" or "WPA2_PSK:CCMP"). An unrecognised authentication gives Unknown.
        /// </summary>
        internal static WlanAuthentication ToWlanAuthentication(string security)
        {
            WlanAuthentication authentication;
            string name = security == null ? string.Empty : security.Split(SecuritySeparator)[0];
            return System.Enum.TryParse(name, false, out authentication) ? authentication : WlanAuthentication.Unknown;
        }

        /// <summary>
        /// The cipher part of a security string; none or an unrecognised one gives Unknown.
        /// </summary>
        internal static WlanEncryption ToWlanEncryption(string security)
        {
            WlanEncryption encryption;
            string[] parts = security == null ? new string[0] : security.Split(SecuritySeparator);
            return parts.Length > 1 && System.Enum.TryParse(parts[1], false, out encryption) ? encryption : WlanEncryption.Unknown;
        }

        /// <summary>
        /// The inverse of <see cref="ToWlanAuthentication"/> and <see cref="ToWlanEncryption"/>.
        /// </summary>
        internal static string ToSecurityString(WlanAuthentication authentication, WlanEncryption encryption)
        {
            return encryption == WlanEncryption.Unknown
                ? authentication.ToString()
                : authentication.ToString() + SecuritySeparator + encryption.ToString();
        }
    }
}
