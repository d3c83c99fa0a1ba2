using Serilog;

namespace RalnoVan.Inssider.Windows
{
    /// <summary>
    /// Objects the whole program shares.
    /// </summary>
    internal static class AppSingletonConstants
    {
        /// <summary>
        /// The program's log (Serilog's shared logger).
        /// </summary>
        internal static ILogger ApplicationLogger => Log.Logger;
    }
}
