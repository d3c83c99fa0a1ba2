using RalnoVan.Diagnostics;

namespace RalnoVan.Telemetry
{
    /// <summary>
    /// Notes what the user does in the program's screens.
    /// </summary>
    public static class Telemetry
    {
        /// <summary>
        /// Notes in the application log that a link was opened in the browser, and from where.
        /// </summary>
        public static void SendAppOpenedBrowserEvent(string uri, string source)
        {
            Log.I("App opened browser: {0} (from {1})", uri, source);
        }
    }
}
