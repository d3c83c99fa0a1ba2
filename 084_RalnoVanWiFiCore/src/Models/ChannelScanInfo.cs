using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// One finished pass over a set of channels: which channel numbers, when it started, how long
    /// it took, the scanning state and the data source.
    /// </summary>
    public class ChannelScanInfo
    {
        public List<uint> Channels { get; }

        public DateTime TimeStamp { get; }

        public TimeSpan Duration { get; }

        public ScanningState State { get; }

        public DataSourceInfo SourceInfo { get; }

        /// <summary>
        /// The name some callers use for TimeStamp (the start of the pass).
        /// </summary>
        public DateTime ScanDateTime
        {
            get { return TimeStamp; }
        }

        public ChannelScanInfo(IEnumerable<uint> channels, DateTime timeStamp, TimeSpan duration, ScanningState state, DataSourceInfo sourceInfo)
        {
            Channels = channels == null ? new List<uint>() : new List<uint>(channels);
            TimeStamp = timeStamp;
            Duration = duration;
            State = state;
            SourceInfo = sourceInfo;
        }

        /// <summary>
        /// When the pass ended: its start plus its duration.
        /// </summary>
        public DateTime EndTimestamp()
        {
            return TimeStamp + Duration;
        }
    }
}
