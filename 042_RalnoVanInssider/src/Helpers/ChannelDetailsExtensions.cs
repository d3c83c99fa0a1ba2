/*
 * Decides whether a channel lies in a band by checking its number against the channels listed for
 * that band. A null channel or a channel with no number counts as being in every band, so callers
 * get true for it.
 */
namespace RalnoVan.Inssider.Helpers
{
    using System.Linq;

    using WiFi.Core.Enums;
    using WiFi.Core.Models;
    using WiFi.Core.Interfaces;
    using WiFi.Infrastructure;

    public static class ChannelDetailsExtensions
    {
        /// <summary>
        /// Determines if the channel is in the channel band provided
        /// </summary>
        /// <param name="channel">the channel</param>
        public static bool IsInBand(this IChannelDetails channel, ChannelBand band)
        {
            return channel == null ? true : IsChannelInBand(channel.GetChannelNumber(), band);
        }

        public static bool IsChannelInBand(uint? channelNumber, ChannelBand band)
        {
            if (!channelNumber.HasValue)
            {
                return true;
            }

            // Builds the band's channel numbers on each call and scans them, so the result is
            // false for any number not listed for that band.
            return WifiChannels.ChannelsForBand(band, true).Select(channel => channel.ChannelNumber).Contains(channelNumber.Value);
        }
    }
}
