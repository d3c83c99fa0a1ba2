using log4net;

namespace RalnoVan.LicenseModule
{
    /// <summary>
    /// The license module's log: format strings filled with their arguments, written at Info level
    /// to log4net.
    /// </summary>
    internal static class Logger
    {
        private static readonly ILog Log4 = LogManager.GetLogger(typeof(Logger));

        internal static void Log(string format, params object[] args)
        {
            Log4.InfoFormat(format, args);
        }

        internal static void Info(string format, params object[] args)
        {
            Log4.InfoFormat(format, args);
        }

        internal static void Warn(string format, params object[] args)
        {
            Log4.WarnFormat(format, args);
        }
    }
}
