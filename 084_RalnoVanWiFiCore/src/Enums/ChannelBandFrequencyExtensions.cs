using System.Linq;
using RalnoVan.WiFi.Core.Models;
using SweepBand = RalnoVan.WiSpy.Enums.ChannelBand;

namespace RalnoVan.WiFi.Core.Enums
{
    /// <summary>
    /// The spectrum side names bands by the sweep device's band ids (2, 5, 6); these give the
    /// Wi-Fi band of such an id and the frequency span of a band's channel table.
    /// </summary>
    public static class ChannelBandFrequencyExtensions
    {
        public static ChannelBand GetWiFiChannelBand(this uint sweepBand)
        {
            switch (sweepBand)
            {
                case SweepBand.TWO_GHZ: return ChannelBand.TwoPointFourGHz;
                case SweepBand.FIVE_GHZ: return ChannelBand.FiveGHz;
                case SweepBand.SIX_GHZ: return ChannelBand.SixGHz;
                default: return ChannelBand.Unknown;
            }
        }

        /// <summary>
        /// Lower edge of the band's lowest channel; 0 for a band without a channel table.
        /// </summary>
        public static float GetLowestFrequencyInMHz(this ChannelBand band)
        {
            return Channel.GetChannels(band, true).Select(channel => channel.MinFreqMhz).DefaultIfEmpty().Min();
        }

        /// <summary>
        /// Upper edge of the band's highest channel; 0 for a band without a channel table.
        /// </summary>
        public static float GetHighestFrequencyInMHz(this ChannelBand band)
        {
            return Channel.GetChannels(band, true).Select(channel => channel.MaxFreqMhz).DefaultIfEmpty().Max();
        }
    }
}
