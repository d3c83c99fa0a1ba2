/*
 * Declares an RF score calculator that MEF exports under both its own class and
 * IRfScoreCalculator, and that holds two separate channel density processors.
 */
using RalnoVan.WiFi;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiSpy.Interfaces;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;

namespace RalnoVan.WiSpy.Services
{
    [Export(typeof(UtilizationScoreCalculator))]
    [Export(typeof(IRfScoreCalculator))]
    public partial class UtilizationScoreCalculator : IRfScoreCalculator
    {
        /// <summary>
        /// Both processors are readonly, so they can be assigned only during construction.
        /// </summary>
        readonly IChannelDensityProcessor infraChannelDensity;
        readonly IChannelDensityProcessor adhocChannelDensity;
    }
}
