/*
 * Declares a MEF-exported class whose state is two fixed event names, three read-only collaborator
 * references and one mutable flag.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Leanalytics.Interfaces;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// Registers the class with MEF under its own type, so a composition container can supply it
    /// wherever that type is imported.
    /// </summary>
    [Export]
    public class SignalThresholdAnalyticsService
    {
        private const string ThresholdChangedEventName = "signal-threshold-changed";
        private const string ThresholdFinalEventName = "signal-threshold-final";

        private readonly IEventAggregator eventAggregator;
        private readonly ILeanalyticsLogger analyticsLogger;
        private readonly SignalThresholdService signalThresholdService;

        /// <summary>
        /// This is the only field not marked readonly, so it is the one piece of state that can
        /// change after construction.
        /// </summary>
        private bool thresholdChanged;
    }
}
