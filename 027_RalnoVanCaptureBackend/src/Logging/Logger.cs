using System;
using RalnoVan.Diagnostics;

namespace Inssider.Common.Logging
{
    /// <summary>
    /// The log the capture back end's services write to (the application log).
    /// </summary>
    internal static class Logger
    {
        public static void Info(string message) => Log.Info(message);

        public static void LogDebug(string message) => Log.Debug((object)message);

        public static void LogError(string message, Exception exception = null) => Log.Error(message, exception);
    }
}
