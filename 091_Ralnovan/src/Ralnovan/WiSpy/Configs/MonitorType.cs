namespace RalnoVan.WiSpy.Configs
{
    /// <summary>
    /// How an analyzer sweeps, as 042 SweepDeviceConfigStrategy asks it: a swept monitor of the 2.4 GHz band
    /// only, or any other swept monitor.
    /// </summary>
    public enum MonitorType
    {
        SweptMonitor,
        Swept24GHzMonitor
    }
}
