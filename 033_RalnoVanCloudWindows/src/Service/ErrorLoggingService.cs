using RalnoVan.Diagnostics;

namespace RalnoVan.Cloud.Windows.Service
{
    /// <summary>
    /// Writes what the cloud's cache services note to the application log, each message filled
    /// in from its format and arguments.
    /// </summary>
    public static class ErrorLoggingService
    {
        public static void LogInfo(string format, params object[] args)
        {
            Log.Info(string.Format(format, args));
        }

        public static void LogWarning(string format, params object[] args)
        {
            Log.Warn(string.Format(format, args), null);
        }

        public static void LogError(string format, params object[] args)
        {
            Log.Error((object)string.Format(format, args), null);
        }
    }
}
