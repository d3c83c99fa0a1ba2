namespace RalnoVan.Inssider
{
    using System.Collections.Generic;
    using System.Linq;

    using RalnoVan.WiFi.Core.Enums;
    using RalnoVan.WiFi.Core.Models;

    /// <summary>
    /// The frequency span the network graphs draw for a band.
    /// </summary>
    public static class InssiderDocument
    {
        /// <summary>
        /// The lower and upper edges (MHz) of every channel of the band's channel table; empty for a
        /// band without a table.
        /// </summary>
        public static IEnumerable<float> GetYAxisFrequencyRangeForBand(ChannelBand band)
        {
            return Channel.GetChannels(band, true).SelectMany(channel => new[] { channel.MinFreqMhz, channel.MaxFreqMhz });
        }
    }
}
