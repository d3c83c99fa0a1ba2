/*
 * Shows the inactive session in a waterfall playback view next to the shared playback controls.
 * The constructor takes the data player and both views from the components store. It then sets the
 * drawing flags and aliases the playback view as ItsWaterfallView for the base class. Each
 * waterfall update stamps the view with a time descriptor built from the unified head time and the
 * active session's time span, then hands the sweeps to the base update. Session-map changes
 * trigger Reconfigure, session info comes from the inactive slot, and any player command paints
 * the view in the inactive timespan color.
 */
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Interface;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View;

namespace RalnoVan.Controller
{
    public class InactiveWaterfallPlaybackController : AbstractWaterfallPlaybackController
    {
        public InactiveWaterfallPlaybackController(IEventAggregator eventAggregator, 
            IDataPlayer dataPlayer, 
            IVisualizationComponentsStore visualizationComponentsStore)
            : base(eventAggregator)
        {
            ItsDataPlayer = dataPlayer;
            ItsWaterfallPlaybackView = visualizationComponentsStore.ItsInactiveWaterfallPlaybackView;
            ItsPlaybackControlsView = visualizationComponentsStore.ItsPlaybackControlsView;
            // Runs after ItsWaterfallPlaybackView is set, since it writes flags to that view and
            // copies it into ItsWaterfallView.
            OverrideDefaultColorScheme();
        }

        protected override void UpdateWaterfallData(IEnumerable<IDataElement> data)
        {
            // Materializes the sequence once, reusing it when it is already a list, so the base
            // update does not re-run a deferred query.
            IList<IDataElement> sweeps = data as IList<IDataElement> ?? data.ToList();

            ItsWaterfallPlaybackView.ItsTimeDescriptor = new TimeDescriptor(ItsDataModel.GetUnifiedHeadTime(), 
                                                                            ItsDataModel.GetActiveSessionTimeSpan());
            base.UpdateWaterfallData(sweeps);
        }

        private void OverrideDefaultColorScheme()
        {
            ItsWaterfallPlaybackView.ItsDrawGripsFlag = false;
            ItsWaterfallPlaybackView.ItsDrawXAxisValueLabelsFlag = false;
            ItsWaterfallPlaybackView.ItsDrawXAxisGridLinesFlag = false;
            ItsWaterfallPlaybackView.ItsDrawXAxisUnitLabelFlag = false;
            ItsWaterfallPlaybackView.ItsDrawYAxisValueLabelsFlag = false;
            ItsWaterfallPlaybackView.ItsDrawYAxisGridLinesFlag = true;
            ItsWaterfallPlaybackView.ItsDrawYAxisUnitLabelFlag = false;
            ItsWaterfallPlaybackView.ItsDrawLeftTicksFlag = false;
            ItsWaterfallPlaybackView.ItsDrawRightTicksFlag = true;
            // The base class works through ItsWaterfallView, so it must point at the same playback
            // view configured above.
            ItsWaterfallView = ItsWaterfallPlaybackView;
        }

        protected override void DataModel_SessionMapChangedEvent(SessionStateContainer sessionStateContainer)
        {
            Reconfigure();
        }

        protected override SweepDeviceSessionInfo GetSessionInfoFromDataModel()
        {
            // Returns SweepDeviceSessionInfo.NULL before a data model is available instead of
            // dereferencing null.
            return (ItsDataModel == null) ? SweepDeviceSessionInfo.NULL : (SweepDeviceSessionInfo)ItsDataModel.ItsInactiveSession;
        }

        protected override void DataPlayer_CommandChangedEvent(CommandChangedEventArgs e)
        {
            // The contents of e are not consulted, so every command change sets the same inactive
            // color.
            ItsWaterfallPlaybackView.ItsStateColor = ItsColorScheme.ItsTimespanInactiveColor;
        }
    }
}
