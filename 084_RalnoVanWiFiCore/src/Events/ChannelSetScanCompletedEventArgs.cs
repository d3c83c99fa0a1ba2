using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Events
{
    /// <summary>
    /// Sent when a scanner has been over its whole set of channels once.
    /// </summary>
    public class ChannelSetScanCompletedEventArgs : EventArgs
    {
        public DateTime ItsTimestamp { get; }
        public ScannerTypes ItsScannerType { get; }
        public DataSourceInfo ItsDataSourceInfo { get; }
        public bool ItsLiveFlag { get; }

        /// <summary>
        /// The channels of the set, where the sender knows them.
        /// </summary>
        public IList<uint> ItsChannels { get; set; }

        public ChannelSetScanCompletedEventArgs(DateTime timestamp, ScannerTypes scannerType, DataSourceInfo dataSourceInfo, bool isLive)
        {
            ItsTimestamp = timestamp;
            ItsScannerType = scannerType;
            ItsDataSourceInfo = dataSourceInfo;
            ItsLiveFlag = isLive;
        }
    }
}
