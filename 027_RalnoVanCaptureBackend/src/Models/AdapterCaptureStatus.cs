using System;

namespace RalnoVan.Capture.Backend.Models
{
    /// <summary>
    /// Holds the per-adapter capture timeout state: whether the warning was sent and when packets
    /// last arrived.
    /// </summary>
    public class AdapterCaptureStatus
    {
        /// <summary>
        /// Flag whether or not the timeout warning has been sent yet
        /// </summary>
        public bool ItsCaptureTimeoutWarningSentFlag { get; set; }

        /// <summary>
        /// specifies this adapter's last packet ejection date
        /// </summary>
        public DateTime ItsLastPacketCaptureDateTime { get; set; }
    }
}
