using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFiAnalytics.Core
{
    /// <summary>
    /// Channels from what a captured frame's radio header says.
    /// </summary>
    public static class ChannelUtility
    {
        /// <summary>
        /// The channel of the channel tables whose centre is the frame's (primary 20 MHz) frequency, whatever width
        /// the frame was sent at; null outside the Wi-Fi bands or the tables.
        /// </summary>
        public static Channel FromRadiotapFrequencyMHz(uint frequencyMHz, ChannelWidth channelWidth)
        {
            ChannelBand band = Channel.BandOfFrequency(frequencyMHz);
            return band == ChannelBand.Unknown ? null : Channel.GetChannel(Channel.NumberOfFrequency(frequencyMHz), band);
        }
    }
}
