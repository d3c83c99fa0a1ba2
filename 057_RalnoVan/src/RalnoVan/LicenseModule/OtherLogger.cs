using log4net;

namespace RalnoVan.LicenseModule
{
    /// <summary>
    /// The activator's log of licence-host calls; where it is written is log4net's configuration.
    /// </summary>
    internal static class OtherLogger
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(OtherLogger));

        internal static void LogToFile(string message)
        {
            Log.Info(message);
        }
    }
}
