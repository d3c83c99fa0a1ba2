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

        void ProcessPacket(PacketMetaData packet);
        ChannelTimeSegment FinalizeAirtimeSegment(DateTime startTime, TimeSpan scanTimeSpan, bool removeOlderSegmentFlag);
        List<ChannelTimeSegment> GetChannelTimeSegmentsBetweenTime(DateTime startTime, DateTime endTime);
        void TrimTimeSegmentCollection(DateTime trimDateTime);
    }
}
