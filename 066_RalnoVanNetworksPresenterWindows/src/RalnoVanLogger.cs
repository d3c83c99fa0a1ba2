using RalnoVan.Diagnostics;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The log the spectrum graph view model writes its drawing failures to (the application log).
    /// </summary>
    internal static class RalnoVanLogger
    {
        public static void LogError(string message) => Log.Error(message, null);

        public static void LogError(string message, string detail) => Log.Error(message + ": " + detail, null);
    }
}
