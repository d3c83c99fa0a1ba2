using RalnoVan.Diagnostics;

namespace RalnoVan.WiFiAnalytics.Core.Diag
{
    /// <summary>
    /// The analytics log the presenter's converters write their failures to (the application log).
    /// </summary>
    public static class MGLogger
    {
        public static void Error(string message)
        {
            Log.Error(message, null);
        }

        /// <summary>
        /// The name the timeframe menu (049 TimeframeMenu) logs a formatted failure by.
        /// </summary>
        public static void LogError(string format, params object[] args)
        {
            Log.Error(string.Format(format, args), null);
        }
    }
}
