/*
 * Declares an analytics service that MEF can supply to importers. It holds a logger and an event
 * aggregator in readonly fields, along with two internal tag names.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Leanalytics.Events;
using RalnoVan.Leanalytics.Helper;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.LicenseModule.Events;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// An [Export] with no contract name registers the class under its own type, so imports of
    /// LicenseAnalyticsService can resolve to it.
    /// </summary>
    [Export]
    public class LicenseAnalyticsService
    {
        internal const string AUTOMAGIC_REACTIVATION_TAG = "automagic-reactivation-success";
        internal const string REACTIVATION_FAIL_REASON_TAG = "automagic-reactivation-fail-reason";
        private readonly ILeanalyticsLogger _analyticsLogger;
        private readonly IEventAggregator _eventAggregator;
    }
}
