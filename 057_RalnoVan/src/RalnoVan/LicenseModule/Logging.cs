using System;
using log4net;

namespace RalnoVan.LicenseModule
{
    /// <summary>
    /// Logs an exception with the message that says what was being done.
    /// </summary>
    internal static class Logging
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(Logging));

        internal static void LogException(string message, Exception exception)
        {
            Log.Error(message, exception);
        }
    }
}
