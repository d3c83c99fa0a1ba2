using RalnoVan.Diagnostics;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The log the waterfall line collection writes its failures to (the application log).
    /// </summary>
    internal static class ProductaLogger
    {
        public static void LogError(string message) => Log.Error(message, null);
    }
}
