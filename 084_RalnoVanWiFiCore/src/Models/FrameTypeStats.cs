namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The frames of one type a device sent: their count and airtime (microseconds), by frame
    /// type code (the frame control byte in the low byte). The details views read it under three
    /// sets of names; each alias reads and writes the primary member.
    /// </summary>
    public class FrameTypeStats
    {
        public FrameTypeStats(uint frameType)
        {
            FrameType = frameType;
        }

        public uint FrameType { get; }

        public int RxCount { get; set; }

        public double RxAirTime { get; set; }

        public uint Type => FrameType;
        public int PacketCount { get => RxCount; set => RxCount = value; }
        public double AirTime { get => RxAirTime; set => RxAirTime = value; }

        public uint ItsFrameType => FrameType;
        public int ItsPacketCount { get => RxCount; set => RxCount = value; }
        public double ItsAirTime { get => RxAirTime; set => RxAirTime = value; }
    }
}
