using System;
using RalnoVan.WiFi.Interfaces;
using MacChannelBand = RalnoVan.WiFi.Enums.ChannelBand;
using CoreChannelBand = RalnoVan.WiFi.Core.Enums.ChannelBand;

namespace RalnoVan.Inssider.Drawing
{
    /// <summary>
    /// The bounds the Mac graphs ask for: they make the initializer without an event aggregator
    /// (its maximum then stays at its starting value) and name bands by RalnoVan.WiFi.Enums.
    /// </summary>
    public partial class NetworkDrawingSizeInitializer : ChannelBandBoundsProvider
    {
        public NetworkDrawingSizeInitializer()
        {
        }

        public override float GetMinDb()
        {
            return ItsMinDb;
        }

        public override float GetMaxDb()
        {
            return ItsMaxDb;
        }

        // No regulatory locale is known here, so the band's own upper edge is used.
        public override float GetMaxFreqMhzForLocale(MacChannelBand band)
        {
            return GetMaxFreqMhzForBand(ToCoreBand(band));
        }

        public override float GetMinFreqMhzForBand(MacChannelBand band)
        {
            return GetMinFreqMhzForBand(ToCoreBand(band));
        }

        public float GetMinFreqMhzForBandAndYAxisAlignment(MacChannelBand band, Enums.NetworkGraphYAxisAlignmentEnum yAxisAlignment)
        {
            return GetMinFreqMhzForBandAndYAxisAlignment(ToCoreBand(band), yAxisAlignment);
        }

        private static CoreChannelBand ToCoreBand(MacChannelBand band)
        {
            switch (band)
            {
                case MacChannelBand.TwoGhz: return CoreChannelBand.TwoPointFourGHz;
                case MacChannelBand.FiveGhz: return CoreChannelBand.FiveGHz;
                case MacChannelBand.SixGhz: return CoreChannelBand.SixGHz;
                case MacChannelBand.Both: return CoreChannelBand.TwoPointFourAndFiveGHz;
                case MacChannelBand.All: return CoreChannelBand.All;
                default: throw new ArgumentOutOfRangeException("band", band, "No channel table for this band.");
            }
        }
    }
}
