using RalnoVan.Diagnostics;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The log the network presenter's view models write to (the application log).
    /// </summary>
    internal static class Logger
    {
        public static void LogInfo(string message) => Log.Info(message);

        public static void LogError(string message) => Log.Error(message, null);
    }
}
