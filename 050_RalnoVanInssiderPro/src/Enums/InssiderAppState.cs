namespace RalnoVan.InssiderPro.Enums
{
    /// <summary>
    /// The start-up stages the main window walks through until data arrives, in order (AppStateViewModel
    /// compares them).
    /// </summary>
    public enum InssiderAppState
    {
        SettingUpHardwareScan,
        Scanning,
        DataAvailable,

        // The names ProUIComposer switches on for the same stages
        InitializingScanners = SettingUpHardwareScan,
        StartingScanning = Scanning,
        HasData = DataAvailable
    }
}
