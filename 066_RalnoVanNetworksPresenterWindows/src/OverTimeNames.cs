using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.Inssider.Enums;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The names the over-time graphs (signal of a network's access points, a radio or a client;
    /// a client's utilization) read the Wi-Fi model by, over what it holds. The model keeps its
    /// time steps per network, not per BSSID or client (see DetailsNames), so their histories read
    /// as none and the graphs fill from live updates; it keeps no transmit power or connection
    /// strength per step.
    /// </summary>
    internal static class OverTimeNames
    {
        extension(ScanningStateModel model)
        {
            /// <summary>The time of the latest scan, where the time axis ends.</summary>
            public DateTime ItsLastScanDateTime => model.ItsScanDateTime;
            public DateTime EndDate => model.ItsScanDateTime;
            public DateTime ItsTimeFrameDateTime => model.ItsScanDateTime;
            public IClientDetails viewingClient => model.ItsSelectedClient;
            public ScannerTypes ScannerType => model.CurrentScannerType;
        }

        extension(ScannerTypes)
        {
            public static ScannerTypes WiFi => ScannerTypes.Scanner;
            public static ScannerTypes Sniffer => ScannerTypes.MonitorMode;
        }

        extension(NetworkGraphYAxisAlignmentEnum)
        {
            public static NetworkGraphYAxisAlignmentEnum RightAlignment => NetworkGraphYAxisAlignmentEnum.Right;
        }

        extension(TimeSegment segment)
        {
            public int? rssi => segment.ItsRssi;
            public DateTime time => segment.ItsTimestamp;
            public int? RadioSignalDBm() => segment.ItsRssi;
            public int? ConnectionStrength() => null;
            public DateTime TimeRecorded() => segment.ItsTimestamp;
            public int? AverageSignalPercent => segment.ItsRssi;
            public int? AverageTxPower => null;
            public DateTime StartTime => segment.ItsTimestamp;
            public DateTime EndTime => segment.ItsTimestamp;
            public double Utilization => segment.ItsAirTimePercentage ?? 0d;
            public int FrameCount => segment.ItsPacketCount;
            public int RetryCount => segment.ItsRetryCount;
        }

        extension(IEssidDetails essid)
        {
            public ConcurrentDictionary<ulong, IBssidDetails> GetBssidDetailsEnumerator() => essid.ItsBssidCollection;
            public uint ChannelValue() => essid.ItsPrimaryChannel;
        }

        extension(IBssidDetails bssid)
        {
            public ulong Key => bssid.ItsMacAddress.ItsUlongValue;
            public List<DeviceTimeSegment> TimeSegments() => bssid.GetTimeSegments();
            public List<TimeSegment> GetAllHistoricalTimeSegmentsList() => new List<TimeSegment>(bssid.GetTimeSegments());
            public int? RadioSignalDBm() => bssid.ItsRssi;
            public int? CurrentSignalPercent => bssid.ItsRssi;
            public DateTime TimeRecorded() => bssid.ItsLastSeenDateTime;
            public DateTime CurrentTimeframeEndTime => bssid.ItsLastSeenDateTime;
            public IEssidDetails AttachedEssidDetails() => bssid.ItsEssidDetails;
        }

        extension(IClientDetails client)
        {
            public List<DeviceTimeSegment> TimeSegments() => client.GetTimeSegments();
            public int? ItsServingSignalStrength => client.ItsRssi;
            public DateTime ItsLastActiveTime => client.ItsLastSeenDateTime;
            public DateTime LastSeen => client.ItsLastSeenDateTime;
            public double Utilization => 0d;
        }

        extension(IChannelDetails channel)
        {
            public uint ChannelValue() => channel.ChannelNumber;
        }

        extension(SortedList<DateTime, float> values)
        {
            public SortedList<DateTime, float> Clone() => new SortedList<DateTime, float>(values);
        }
    }
}
