using System.Collections.Generic;

namespace RalnoVan.WiFi.Core
{
    /// <summary>
    /// Texts the analytics records carry for Wi-Fi values.
    /// </summary>
    public static class WiFiFormater
    {
        /// <summary>
        /// The names of the values, comma separated (e.g. "N,Ac").
        /// </summary>
        public static string FormatEnumCollection<T>(IEnumerable<T> values)
        {
            return string.Join(",", values);
        }
    }
}
