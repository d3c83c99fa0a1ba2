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
    }
}
