using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// Service to log WiSpy device in use as well as the set of all unique WiSpy devices encountered this session
    /// </summary>
    [Export]
    public class WiSpyAnalyticsService
    {
        const string wiSpyModelTemplate = "wi-spy-model";

        readonly IEventAggregator _eventAggregator;
        readonly ILeanalyticsLogger _logger;
        /// <summary>
        /// A set, so a device model seen more than once in a session is held only once.
        /// </summary>
        readonly HashSet<string> _wiSpyDevices;
    }
}
