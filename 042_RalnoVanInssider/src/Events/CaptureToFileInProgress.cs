using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    /// <summary>
    /// Sent when we start or stop a pcap capture
    /// </summary>
    public class CaptureToFileInProgress : BaseEvent<bool>
    {
        /// <summary>
        /// The bool payload tells start from stop when capture state changes.
        /// </summary>
        public CaptureToFileInProgress()
            : base()
        {
        }
    }
}
