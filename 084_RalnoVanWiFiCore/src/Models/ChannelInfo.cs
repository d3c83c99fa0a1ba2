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

        public Channel Channel
        {
            get { return ItsChannel; }
        }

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

        /// <summary>
        /// The primary channel number (the snapshot reader's name); setting it picks the
        /// channel in 2.4 GHz for numbers up to 14, in 5 GHz above.
        /// </summary>
        public uint PrimaryChannel
        {
            get { return ItsChannelNumber; }
            set { ItsChannel = new Channel(value, value <= 14 ? ChannelBand.TwoPointFourGHz : ChannelBand.FiveGHz); }
        }

        /// <summary>
        /// An 802.11b (DSSS) channel; set by whoever knows the radio's PHY set (nothing in the
        /// built model does yet, so it stays false).
        /// </summary>
        public bool IsBType { get; set; }

        public ChannelWidth ChannelWidth
        {
            get { return ItsChannelWidth; }
            set { ItsChannelWidth = value; }
        }

        /// <summary>
        /// Centre channel of a bonded (wider than 20 MHz) channel; 0 while none is known.
        /// </summary>
        public uint CenterChannel { get; private set; }

        public void SetChannel24GHz(uint centerChannel)
        {
            SetCenterChannel(centerChannel, ChannelBand.TwoPointFourGHz);
        }

        public void SetChannel5GHz(uint centerChannel)
        {
            SetCenterChannel(centerChannel, ChannelBand.FiveGHz);
        }

        /// <summary>
        /// Keeps the centre channel; with no primary channel yet, the centre one stands for it.
        /// </summary>
        private void SetCenterChannel(uint centerChannel, ChannelBand band)
        {
            CenterChannel = centerChannel;
            if (ItsChannel == null)
                ItsChannel = new Channel(centerChannel, band);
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
