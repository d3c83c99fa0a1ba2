using System;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    public partial class ChannelDetails : IChannelDetails
    {
        /// <summary>
        /// A 20 MHz channel of the given band (the collections service's form).
        /// </summary>
        public ChannelDetails(ChannelBand band, uint channel, float centerFreqMhz)
            : this(channel, centerFreqMhz, Channel.DefaultWidthMhz)
        {
            ItsBand = band;
        }

        /// <summary>
        /// The same, in the order WiFiCollections seeds its channels.
        /// </summary>
        public ChannelDetails(uint channel, ChannelBand band, float centerFreqMhz)
            : this(band, channel, centerFreqMhz)
        {
        }

        public uint ChannelNumber
        {
            get { return ItsChannelNumber; }
        }

        public ChannelBand ItsBand { get; private set; }

        public double ItsObservedUtilization { get; private set; }

        public bool IsUtilization24Ghz { get; set; }

        /// <summary>
        /// Whether the channel's packet ratio comes from packets counted on it; the packet scanner (027) adds the
        /// details of a channel no packet has been counted on yet with false.
        /// </summary>
        public bool ActualPacketRatio { get; set; }

        public void ObservedUtil(double percentUtilization)
        {
            ItsObservedUtilization = percentUtilization;
        }

        // The per-channel summary the collections service keeps: the busiest and the strongest
        // BSSID, null when the channel has none.
        public int? ItsPacketCountOnChannel { get; set; }
        public IBssidDetails ItsPriorityBssid { get; set; }
        public double? ItsPeakPercentageOnChannel { get; set; }
        public IBssidDetails ItsStrongestBssid { get; set; }
        public bool ItsHasLanData { get; set; }
        public double? ItsChannelUtilization { get; set; }

        public void UpdateTimeRange(DateTime startTime, DateTime endTime)
        {
            UpdateChannelStatsBasedOnTimeRange(startTime, endTime);
        }

        /// <summary>
        /// Number of clients connected on this channel in the current time range.
        /// </summary>
        public void AddClientRelatedChannelStats(int clientCount)
        {
            ItsClientCount = clientCount;
        }

        public void TrimOldData(DateTime trimDateTime)
        {
            TrimTimeSegmentCollection(trimDateTime);
        }
    }
}
