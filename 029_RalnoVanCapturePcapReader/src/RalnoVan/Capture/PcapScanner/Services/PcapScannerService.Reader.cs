using System;
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Capture.PcapScanner.Services
{
    /// <summary>
    /// The capture file reader the event graph and the View menu ask for an opened capture's packet times: this
    /// scanner reads the capture files (028's PcapReaderService is left out), so it is the reader too.
    /// </summary>
    [Export(typeof(IPcapReaderService))]
    public partial class PcapScannerService : IPcapReaderService
    {
        /// <summary>
        /// The time of the first packet read from the file (DateTime.MinValue before one is read).
        /// </summary>
        public DateTime ItsPacketStartTime { get; private set; }

        /// <summary>
        /// The time of the last packet read so far.
        /// </summary>
        public DateTime ItsPacketEndTime { get; private set; }

        public void StopParsingFile()
        {
            stopProcessing = true;
        }

        private void KeepPacketTime(DateTime timestamp)
        {
            if (ItsPacketStartTime == DateTime.MinValue)
            {
                ItsPacketStartTime = timestamp;
            }
            ItsPacketEndTime = timestamp;
        }
    }
}
