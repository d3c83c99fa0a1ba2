using System;

namespace RalnoVan.Infrastructure.Utilities
{
    /// <summary>
    /// Channel number to centre frequency, per band key.
    /// </summary>
    public static class Channels
    {
        /// <summary>
        /// The centre frequency in MHz of a channel of the band named by <paramref name="bandKey"/>
        /// (IEEE 802.11: 2.4 GHz channels 1-13 are 5 MHz apart from 2412 MHz, channel 14 is 2484 MHz).
        /// </summary>
        public static double ToFreq(string bandKey, uint channel)
        {
            if (bandKey != Band.OfficialTwoPointFourGHz.Key)
            {
                throw new ArgumentException(bandKey, "bandKey");
            }
            if (channel < 1 || channel > 14)
            {
                throw new ArgumentOutOfRangeException("channel");
            }
            return channel == 14 ? 2484 : 2407 + 5 * channel;
        }
    }
}
