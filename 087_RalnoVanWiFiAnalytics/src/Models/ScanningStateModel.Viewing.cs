namespace RalnoVan.WiFiAnalytics.Models
{
    public partial class ScanningStateModel
    {
        /// <summary>
        /// Whether a capture (rather than the live scan) is on view; the time axis reads it.
        /// Nothing in the project sets it yet, so it stays false.
        /// </summary>
        public bool IsViewingCapture { get; set; }
    }
}
