using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// Service to log analytics on aliases (names associated with a BSSID, usually defined by the user) 
    /// </summary>
    [Export]
    public class AliasAnalyticsService
    {
        /// <summary>
        /// Action name sent to the analytics logger. Changing it splits reported data under two
        /// names.
        /// </summary>
        const string aliasUsedAction = "alias-used";

        readonly IEventAggregator _eventAggregator;
        readonly ILeanalyticsLogger _logger;
        readonly NetworkAliasService _networkAliasService;

        /// <summary>
        /// A single flag for the whole service, not one per alias.
        /// </summary>
        bool _alreadyLogged;
    }
}
