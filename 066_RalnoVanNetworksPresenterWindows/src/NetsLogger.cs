using RalnoVan.Diagnostics;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The log the graph view model writes its band changes to (the application log).
    /// </summary>
    internal static class NetsLogger
    {
        public static void LogDebug(string message) => Log.Debug((object)message);
    }
}
