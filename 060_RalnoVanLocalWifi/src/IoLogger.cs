using RalnoVan.Diagnostics;

namespace RalnoVan.Local.Wifi
{
    /// <summary>
    /// The Wi-Fi logger's log: writes to the application log (RalnoVan.Diagnostics.Log).
    /// </summary>
    internal static class IoLogger
    {
        internal static void LogException(string message)
        {
            Log.Error((object)message, null);
        }

        internal static void LogThreadInterrupted(string stackTrace)
        {
            Log.D("{0}", stackTrace);
        }

        internal static void LogGeneral(string format, params object[] args)
        {
            Log.I(format, args);
        }
    }
}
