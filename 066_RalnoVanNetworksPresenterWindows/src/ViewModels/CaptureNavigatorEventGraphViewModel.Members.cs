using System;
using RalnoVan.Tonic.Common.Events;
using SciChart.Data.Model;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    public partial class CaptureNavigatorEventGraphViewModel
    {
        /// <summary>
        /// In live mode the graph and the capture selector follow the clock: both end now and
        /// span the timeframe, as when live mode starts.
        /// </summary>
        private void MaintainTimeWindow(DateTime now)
        {
            var startTime = now.Subtract(_visibleTimespan);

            ItsTimeVisibleRange = new DateRange(startTime, now);
            UpdateGraph(startTime, now);
            _wiFiCollectionsService.InitFirstPacketLastPacketReceiveTimeStamps(startTime, now);
            _eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Publish(new CaptureSelectorTimeRangeChangedEventArgs(startTime, now));
        }
    }
}
