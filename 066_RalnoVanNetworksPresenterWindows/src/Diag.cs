namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The time graph data service's diagnostic lines (the presenter's log).
    /// </summary>
    internal static class Diag
    {
        public static void Log(string message) => Logger.LogInfo(message);
    }
}
