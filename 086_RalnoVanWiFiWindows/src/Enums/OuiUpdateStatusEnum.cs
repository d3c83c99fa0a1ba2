namespace RalnoVan.WiFi.Windows.Enums
{
    /// <summary>
    /// State of an OUI file update as shown by the OUI updater window: NotStarted until an update
    /// is started, InProgress while it runs, then Completed or Failed.
    /// </summary>
    public enum OuiUpdateStatusEnum
    {
        NotStarted,
        InProgress,
        Completed,
        Failed,
        Downloading = InProgress, // the converters' names for the same two states
        Error = Failed
    }
}
