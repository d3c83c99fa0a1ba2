/*
 * Holds a single process-wide static string value.
 */
namespace RalnoVan.WiFiAnalytics.Resources
{
    public class WiFiAnalyticsMagicStrings
    {
        /// <summary>
        /// Null until assigned; any code can overwrite it.
        /// </summary>
        public static string SavedPcapFolderPath;
    }
}
