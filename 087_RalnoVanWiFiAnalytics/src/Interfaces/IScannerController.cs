namespace RalnoVan.WiFiAnalytics.Interfaces
{
    /// <summary>
    /// Starts and restarts the packet capture source that feeds the scan.
    /// </summary>
    public interface IScannerController
    {
        void RestartPacketCaptureSource();
        void HandlePacketAdapterTimeout();
    }
}
