using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The channel a BSSID or radio operates on, with its width. ItsNumber and
    /// ItsOperatingFrequencyBand are the names some callers use for ItsChannelNumber and ItsBand.
    /// </summary>
    public class ChannelInfo
    {
        public Channel ItsChannel { get; set; }

        public ChannelWidth ItsChannelWidth { get; set; }

        public uint ItsChannelNumber
        {
            get { return ItsChannel?.ChannelNumber ?? 0; }
        }

        public uint ItsNumber
        {
            get { return ItsChannelNumber; }
        }

        /// <summary>
        /// The band of the channel; Unknown while no channel is set.
        /// </summary>
        public ChannelBand ItsBand
        {
            get { return ItsChannel == null ? ChannelBand.Unknown : Channel.BandOfFrequency(ItsChannel.ChannelFreqMhz); }
        }

        public ChannelBand ItsOperatingFrequencyBand
        {
            get { return ItsBand; }
        }

        public ChannelInfo()
        {
        }

        public ChannelInfo(Channel channel, ChannelWidth width = ChannelWidth.Twenty)
        {
            ItsChannel = channel;
            ItsChannelWidth = width;
        }

        public Channel GetChannel()
        {
            return ItsChannel;
        }

        public override string ToString()
        {
            return ItsChannel == null ? string.Empty : ItsChannel.ToString();
        }
    }
}
