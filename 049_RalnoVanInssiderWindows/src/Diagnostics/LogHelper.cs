using Serilog;

namespace RalnoVan.Inssider.Windows
{
    /// <summary>
    /// The structured log the program's services write to (Serilog's shared logger). Its three names are the
    /// ones the services call it by.
    /// </summary>
    internal static class LogHelper
    {
        internal static ILogger Writer => Log.Logger;

        internal static ILogger Singleton => Log.Logger;

        internal static ILogger Logger => Log.Logger;
    }
}
