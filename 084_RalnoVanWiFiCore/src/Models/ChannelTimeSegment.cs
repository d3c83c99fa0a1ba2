using System;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The packets heard on one channel during one scan step: their total air time and how many
    /// were not beacons. The segment ends at ItsStartTime + ItsSegmentTimeSpan.
    /// </summary>
    public class ChannelTimeSegment : BaseTimeSegment
    {
        public DateTime ItsStartTime { get; set; }

        public TimeSpan ItsSegmentTimeSpan { get; set; }

        public DateTime ItsEndTime
        {
            get { return ItsStartTime + ItsSegmentTimeSpan; }
        }

        public TimeSpan ItsAirTimeSpan { get; private set; }

        /// <summary>
        /// ItsAirTimePercentage under the name the box plot reads.
        /// </summary>
        public double? ItsAirtimePercentage { get { return ItsAirTimePercentage; } set { ItsAirTimePercentage = value; } }

        public int ItsNonBeaconPacketCount { get; private set; }

        /// <summary>
        /// Adds the packet's air time and counts it, and counts it again as non-beacon unless it
        /// is a beacon.
        /// </summary>
        public void AddPacket(PacketMetaData packet)
        {
            if (packet == null) return;
            ItsAirTimeSpan += packet.AirTime;
            ItsPacketCount++;
            if (!packet.IsBeacon)
            {
                ItsNonBeaconPacketCount++;
            }
        }
    }
}
