using Serilog;

namespace RalnoVan.LicenseModule
{
    /// <summary>
    /// The structured log the license models write to (Serilog's shared logger).
    /// </summary>
    internal static class LogHelper
    {
        internal static ILogger ItsLogger { get { return Log.Logger; } }
    }
}
