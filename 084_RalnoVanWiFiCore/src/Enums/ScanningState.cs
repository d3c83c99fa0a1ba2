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
        FreezeFrame,
        // The names below are those the 066 views compare against; they follow the first seven so
        // those keep their values.
        Active,
        Ap,
        ApsAndClients,
        Available,
        Bssid,
        Channel,
        Client,
        Detail,
        Essid,
        Global,
        HavingData,
        Idle,
        Inactive,
        LiveStream,
        Network,
        Networks,
        NotRunning,
        Paused,
        PingSweep,
        Running,
        ScanBssid,
        Scanning,
        ScanningBssid,
        ScanningClient,
        ScanningLimited,
        ScanningNetwork,
        SignalLost,
        StartedScanning,
        StoppedAwaitResume,
        Stopping,
        TimelineView,
        Viewing,
        Wifi,
        // InssiderPro's composer switches its dashboard on these three; nothing shows which scan
        // they stand for, so they are values of their own.
        NoSite,
        NoRoom,
        UploadingSnapshot,
        // The scanner controller's names: each starts the scan of the same name.
        FindingNetworks = ScanAllChannels,
        FindingEssids = ScanEssid,
        FindingBssids = MonitorBssid,
        FindingClients = MonitorClient
    }
}
