namespace RalnoVan.inSSIDer.Common.Network
{
    /// <summary>
    /// The scanner's state. The network controller speaks of Scan and Stop, the main window of
    /// Scanning and Ready; they are the same two states.
    /// </summary>
    public enum ScanningState
    {
        None,
        FirstRun,
        Scan,
        Stop,
        Scanning = Scan,
        Ready = Stop
    }
}
