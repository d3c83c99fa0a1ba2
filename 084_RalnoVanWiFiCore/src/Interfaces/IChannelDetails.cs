using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// Traffic and access point figures of one channel, kept per time segment.
    /// </summary>
    public interface IChannelDetails
    {
        uint ItsChannelNumber { get; }
        ChannelBand ItsWifiBand { get; }
        float ItsCenterFreqMhz { get; }
        float ItsMinFreqMhz { get; }
        float ItsMaxFreqMhz { get; }
        int ItsBssidCount { get; set; }
        int ItsClientCount { get; set; }
        double ItsAirTimePercentage { get; }
        int? ItsMaxRssi { get; }
        IBssidDetails ItsLoudestBssid { get; }

        /// <summary>
        /// Names the snapshot reader uses: the channel number, a utilization observed by another
        /// device, and whether that utilization was given for 2.4 GHz.
        /// </summary>
        uint ChannelNumber { get; }
        double ItsObservedUtilization { get; }
        bool IsUtilization24Ghz { get; set; }
        void ObservedUtil(double percentUtilization);

        void ProcessPacket(PacketMetaData packet);
        ChannelTimeSegment FinalizeAirtimeSegment(DateTime startTime, TimeSpan scanTimeSpan, bool removeOlderSegmentFlag);
        List<ChannelTimeSegment> GetChannelTimeSegmentsBetweenTime(DateTime startTime, DateTime endTime);
        void TrimTimeSegmentCollection(DateTime trimDateTime);
    }
}
