/*
 * Declares a MEF-exported service class holding a logger and exposing an opt-in state synchronizer
 * through a settable property.
 */
using System.ComponentModel.Composition;
using Chanalyzer.Infrastructure;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Export with no contract type registers this class with MEF under its own type.
    /// </summary>
    [Export]
    public class WinssiderAnalyticsService
    {
        readonly ILeanalyticsLogger _logger;
        OptInStateSynchronizer _optInStateSynchronizer;
        public OptInStateSynchronizer OptInStateSynchronizer { get; set; }
    }
}
