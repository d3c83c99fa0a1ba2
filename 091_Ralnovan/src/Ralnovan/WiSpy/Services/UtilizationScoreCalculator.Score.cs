using System;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.WiSpy.Services
{
    /// <summary>
    /// A channel's RF score is the mean spectrum utilization its infrastructure and ad hoc density
    /// processors hold for it; a channel neither holds any utilization for has no score.
    /// </summary>
    public partial class UtilizationScoreCalculator
    {
        /// <summary>
        /// Made by MEF from the density processors the program composes; where it composes none, the calculator is
        /// left out and its importers (083 ChannelRecommender, an optional import) go without RF scores.
        /// </summary>
        [ImportingConstructor]
        public UtilizationScoreCalculator(IChannelDensityProcessor infraChannelDensity, IChannelDensityProcessor adhocChannelDensity)
        {
            this.infraChannelDensity = infraChannelDensity;
            this.adhocChannelDensity = adhocChannelDensity;
        }

        public Double? GetRfScoreForChannel(uint channelNumber)
        {
            float[] utilization = infraChannelDensity.GetUtilizationDataForChannel(channelNumber)
                .Concat(adhocChannelDensity.GetUtilizationDataForChannel(channelNumber)).ToArray();
            return utilization.Length == 0 ? (Double?)null : utilization.Average();
        }
    }
}
