/*
 * A MEF-exported service that holds an event aggregator, an analytics logger and a group-type
 * synchronizer, plus a constant naming clipboard-copy events.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Winssider.Services
{
    /// <summary>
    /// With no contract given, the class is exported under its own type, so importers ask for
    /// ReportAnalyticsService itself.
    /// </summary>
    [Export]
    public class ReportAnalyticsService
    {
        private const string ClipboardCopiedEventName = "clipboard-copied";

        private readonly IEventAggregator _eventAggregator;
        private readonly ILeanalyticsLogger _analyticsLogger;
        private readonly ISelectedGroupTypeSynchronizer _groupTypeSynchronizer;
    }
}
