using System;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.Capture.PcapReader.Services
{
    /// <summary>
    /// Time stamps and 802.11 data rates of captured frames.
    /// </summary>
    public static class PacketServices
    {
        /// <summary>
        /// The pcapng if_tsresol value for microseconds, the default resolution of an interface.
        /// </summary>
        public const int MICROSECOND_RESOLUTION = 6;

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        // Coded bits per subcarrier and coding rate of MCS 0 to 13.
        private static readonly int[] BitsPerSubcarrier = { 1, 2, 2, 4, 4, 6, 6, 6, 8, 8, 10, 10, 12, 12 };
        private static readonly double[] CodingRate = { 1 / 2.0, 1 / 2.0, 3 / 4.0, 1 / 2.0, 3 / 4.0, 2 / 3.0, 3 / 4.0, 5 / 6.0, 3 / 4.0, 5 / 6.0, 3 / 4.0, 5 / 6.0, 3 / 4.0, 5 / 6.0 };

        /// <summary>
        /// A pcap record time: seconds since 1970 (UTC) and microseconds.
        /// </summary>
        public static DateTime ConvertTimestamp(uint seconds, uint microseconds)
        {
            return UnixEpoch.AddSeconds(seconds).AddTicks(microseconds * 10L);
        }

        /// <summary>
        /// A pcapng time: a 64-bit count (upper and lower halves) in units given by the
        /// interface's if_tsresol, a power of ten, or of two when its high bit is set.
        /// </summary>
        public static DateTime ConvertTimestamp(uint upper, uint lower, byte resolution)
        {
            ulong units = ((ulong)upper << 32) | lower;
            int exponent = resolution & 0x7F;
            double unitsPerSecond = (resolution & 0x80) != 0 ? Math.Pow(2, exponent) : Math.Pow(10, exponent);
            ulong wholeSeconds = (ulong)(units / unitsPerSecond);
            double fraction = units - wholeSeconds * unitsPerSecond;
            return UnixEpoch.AddSeconds(wholeSeconds).AddTicks((long)Math.Round(fraction / unitsPerSecond * TimeSpan.TicksPerSecond));
        }

        /// <summary>
        /// Data rate in Mbps of an HT, VHT, HE or EHT frame; 0 for other frames or an unknown MCS.
        /// </summary>
        public static double CalculateDataRate(ushort mcs, ushort spatialStreams, ChannelWidth channelWidth, double guardInterval, PhyTypes phyType)
        {
            bool heOrLater = phyType == PhyTypes.He || phyType == PhyTypes.Eht;
            if (!heOrLater && phyType != PhyTypes.Ht && phyType != PhyTypes.Vht)
            {
                return 0;
            }
            int dataSubcarriers = heOrLater ? HeDataSubcarriers(channelWidth) : HtDataSubcarriers(channelWidth);
            return Rate(mcs, spatialStreams, dataSubcarriers, heOrLater ? 12.8 : 3.2, guardInterval);
        }

        /// <summary>
        /// Data rate in Mbps of an HE frame sent in one resource unit.
        /// </summary>
        public static double CalculateHeRuDataRate(ushort mcs, ushort spatialStreams, RuAllocation ruAllocation, double guardInterval)
        {
            int dataSubcarriers;
            switch (ruAllocation)
            {
                case RuAllocation.TwentySixTone: dataSubcarriers = 24; break;
                case RuAllocation.FiftyTwoTone: dataSubcarriers = 48; break;
                case RuAllocation.OneZeroSixTone: dataSubcarriers = 102; break;
                case RuAllocation.TwoFortyTwoTone: dataSubcarriers = 234; break;
                case RuAllocation.FourEightyFourTone: dataSubcarriers = 468; break;
                case RuAllocation.NineNinetySixTone: dataSubcarriers = 980; break;
                default: dataSubcarriers = 1960; break;
            }
            return Rate(mcs, spatialStreams, dataSubcarriers, 12.8, guardInterval);
        }

        private static double Rate(ushort mcs, ushort spatialStreams, int dataSubcarriers, double symbolMicroseconds, double guardInterval)
        {
            if (mcs >= BitsPerSubcarrier.Length)
            {
                return 0;
            }
            int streams = Math.Max(1, (int)spatialStreams);
            double bitsPerSymbol = dataSubcarriers * BitsPerSubcarrier[mcs] * CodingRate[mcs] * streams;
            return Math.Round(bitsPerSymbol / (symbolMicroseconds + guardInterval), 1);
        }

        private static int HtDataSubcarriers(ChannelWidth channelWidth)
        {
            switch (channelWidth)
            {
                case ChannelWidth.Forty: return 108;
                case ChannelWidth.Eighty: return 234;
                case ChannelWidth.EightyPlusEighty:
                case ChannelWidth.OneSixty: return 468;
                default: return 52;
            }
        }

        private static int HeDataSubcarriers(ChannelWidth channelWidth)
        {
            switch (channelWidth)
            {
                case ChannelWidth.Forty: return 468;
                case ChannelWidth.Eighty: return 980;
                case ChannelWidth.EightyPlusEighty:
                case ChannelWidth.OneSixty: return 1960;
                case ChannelWidth.ThreeTwenty: return 3920;
                default: return 234;
            }
        }
    }
}
