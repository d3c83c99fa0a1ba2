namespace RalnoVan.Inssider.Events
{
    /// <summary>
    /// The start-up stages the main window walks through until data arrives.
    /// </summary>
    public enum InssiderAppState
    {
        SettingUpHardwareScan,
        InitializingScanners,
        StartingScanning,
        Scanning,
        DataAvailable,
        HasData
    }
}
