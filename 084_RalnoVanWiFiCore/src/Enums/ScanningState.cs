namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// Not flags, so only one state at a time; values run 0 to 4 in declared order.
    /// </summary>
    public enum ScanningState
    {
        FindingAdapters,
        ScanAllChannels,
        ScanEssid,
        MonitorBssid,
        MonitorClient,
        StandardPersistence,
        FreezeFrame
    }
}
