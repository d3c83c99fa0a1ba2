using System;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// One captured 802.11 frame with its radio information. The primary names are the pcap
    /// scanner's; the capture writer (Channel, Signal, McsIndex, LastReceived, TimeStamp,
    /// FrameData, Rate, CapturedLength, OriginalLength) and the onsite reader (ItsChannel,
    /// ItsSignalPowerDbm, ItsMcsIndex, ItsSpatialStreams, ItsDataRate) name the same values
    /// differently, so each alias reads and writes the primary member.
    /// </summary>
    public class PacketMetaData
    {
        /// <summary>
        /// Frame control type/subtype byte of a beacon (management frame, subtype 8).
        /// </summary>
        private const byte BeaconFrameControl = 0x80;

        public DateTime Timestamp { get; set; }

        public uint ChannelNumber { get; set; }

        public uint FrequencyMHz { get; set; }

        public ChannelBand Band { get; set; }

        public ChannelWidth ChannelWidth { get; set; }

        public ChannelInfo ChannelInfo { get; set; }

        public ChannelScanInfo ChannelScanInfo { get; set; }

        public int CaptureAdapterNumber { get; set; }

        /// <summary>
        /// The 802.11 frame, from its frame control field on.
        /// </summary>
        public byte[] Payload { get; set; }

        public int PacketLength { get; set; }

        public PhyTypes PhyType { get; set; }

        /// <summary>
        /// Data rate in Mbit/s.
        /// </summary>
        public double DataRate { get; set; }

        public ushort Mcs { get; set; }

        public ushort SpatialStreams { get; set; }

        public ushort[] HeData { get; set; }

        /// <summary>
        /// Guard interval in microseconds (0.4, 0.8, 1.6 or 3.2).
        /// </summary>
        public double GuardInterval { get; set; }

        public bool IsShortGuardInterval { get; set; }

        /// <summary>
        /// Signal in dBm.
        /// </summary>
        public int Rssi { get; set; }

        public int Noise { get; set; }

        /// <summary>
        /// A frame is valid when it holds at least a frame control field and lies on a channel.
        /// </summary>
        public bool IsValid
        {
            get { return Payload != null && Payload.Length >= 2 && ChannelNumber > 0; }
        }

        public bool IsBeacon
        {
            get { return Payload != null && Payload.Length > 0 && Payload[0] == BeaconFrameControl; }
        }

        /// <summary>
        /// Time the frame held the air: its length in bits over the data rate. Zero when the rate
        /// is unknown.
        /// </summary>
        public TimeSpan AirTime
        {
            get
            {
                if (DataRate <= 0) return TimeSpan.Zero;
                double microseconds = PacketLength * 8 / DataRate;
                return TimeSpan.FromTicks((long)Math.Round(microseconds * 10));
            }
        }

        /// <summary>
        /// <see cref="AirTime"/> in microseconds.
        /// </summary>
        public double GetDurationUs()
        {
            return AirTime.Ticks / 10.0;
        }

        /// <summary>
        /// The signal in dBm.
        /// </summary>
        public int GetMeasuredPower()
        {
            return Rssi;
        }

        /// <summary>
        /// The Retry bit (0x08) of the frame control field's flags byte.
        /// </summary>
        public bool IsRetry()
        {
            return Payload != null && Payload.Length >= 2 && (Payload[1] & 0x08) != 0;
        }

        // Names the capture writer uses.
        public uint Channel { get => ChannelNumber; set => ChannelNumber = value; }
        public int Signal { get => Rssi; set => Rssi = value; }
        public ushort McsIndex { get => Mcs; set => Mcs = value; }
        public DateTime LastReceived { get => Timestamp; set => Timestamp = value; }
        public DateTime TimeStamp { get => Timestamp; set => Timestamp = value; }
        public byte[] FrameData { get => Payload; set => Payload = value; }
        public double Rate { get => DataRate; set => DataRate = value; }
        public int CapturedLength { get => PacketLength; set => PacketLength = value; }
        public int OriginalLength { get => PacketLength; set => PacketLength = value; }

        // Names the onsite pcap reader uses.
        public uint ItsChannel { get => ChannelNumber; set => ChannelNumber = value; }
        public int ItsSignalPowerDbm { get => Rssi; set => Rssi = value; }
        public ushort? ItsMcsIndex { get => Mcs; set => Mcs = value ?? 0; }
        public ushort? ItsSpatialStreams { get => SpatialStreams; set => SpatialStreams = value ?? 0; }
        public double ItsDataRate { get => DataRate; set => DataRate = value; }
    }
}
