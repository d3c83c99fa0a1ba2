using System;

namespace RalnoVan.Cloud.Services
{
    /// <summary>
    /// The log the alias service (AccessPointMetaDataCloudService) and the capture device discovery (029
    /// CyrobexCaptureDiscoveryService) write their steps to: the application log, one finished message at a time.
    /// </summary>
    internal static class Log
    {
        public static void Info(string message) => RalnoVan.Diagnostics.Log.Info(message);

        public static void Warn(string message) => RalnoVan.Diagnostics.Log.Warn(message, null);

        public static void Error(string message) => RalnoVan.Diagnostics.Log.Error((object)message, null);
    }

    /// <summary>
    /// How the cloud services write an exception into a log message.
    /// </summary>
    internal static class Logger
    {
        /// <summary>The exception's type and message, then those of each inner exception.</summary>
        public static string FormatExceptionMessage(Exception exception)
        {
            var message = exception.GetType().Name + ": " + exception.Message;
            return exception.InnerException == null ? message : message + " -> " + FormatExceptionMessage(exception.InnerException);
        }
    }
}
