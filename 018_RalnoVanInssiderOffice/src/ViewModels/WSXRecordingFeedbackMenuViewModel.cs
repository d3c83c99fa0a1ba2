/*
 * View model for a recording feedback menu, exported through MEF. It imports an analytics logger
 * and the recording feature enabler, and keeps an event aggregator and a count of menu clicks.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Leanalytics.Interfaces;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Office.ViewModels
{
    [Export]
    public class WSXRecordingFeedbackMenuViewModel : NotificationObject
    {
        internal const string itsClickFeatureRecordingFeedbackMenu = "feature-recording-feedback-menu-click";

        /// <summary>
        /// Unlike the export menu's logger, this import is required and not lazy, so composition
        /// needs a logger export.
        /// </summary>
        [Import]
        internal ILeanalyticsLogger itsLeanalyticsLogger;

        [Import]
        internal IRecordingFeatureEnabler itsRecordingFeatureEnabler;

        private readonly IEventAggregator itsEventAggregator;
        internal int itsNumberOfMenuClicks;
    }
}
