/*
 * Builds a signal-over-time chart for the access points (BSSIDs) of the ESSID selected when a scan
 * starts. A scan-state change clears everything; on a scan start the history of each BSSID is
 * loaded on a worker thread. After that, ESSID and channel update events append one current sample
 * per BSSID. All reads and writes of the per-BSSID series go through one lock, and
 * CreateGraphImage draws them as lines, with the highlighted BSSID drawn thicker and in a fixed
 * colour.
 */
namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;

    using RalnoVan.Infrastructure.Events;
    using RalnoVan.Infrastructure.Windows.UI;
    using RalnoVan.Inssider.Events;
    using RalnoVan.Inssider.Interfaces;
    using RalnoVan.NetworksPresenter.Windows.Drawing;
    using RalnoVan.NetworksPresenter.Windows.Helpers;
    using RalnoVan.WiFi.Core.Enums;
    using RalnoVan.WiFi.Core.Events;
    using RalnoVan.WiFi.Core.Interfaces;
    using RalnoVan.WiFi.Core.Models;
    using RalnoVan.WiFiAnalytics.Events;
    using RalnoVan.WiFiAnalytics.Models;

    /// <summary>
    /// Exported through MEF; the constructor's parameters are supplied by the container through
    /// [ImportingConstructor].
    /// </summary>
    [Export]
    public class EssidSignalOverTimeViewModel : BaseSignalOverTimeViewModel
    {
        /// <summary>
        /// Colour used only for the line of the highlighted BSSID.
        /// </summary>
        private readonly Color _lineColor = Color.FromRgb(0, 95, 159);
        private readonly IEventAggregator _eventAggregator;
        private SubscriptionToken _essidDetailsToken;
        private IEssidDetails _selectedEssid;
        /// <summary>
        /// Maps each BSSID key to its samples, keyed by time-segment end time and sorted by time,
        /// with signal percent as the value.
        /// </summary>
        private Dictionary<ulong, SortedList<DateTime, float>> _bssidSignalOverTime;
        /// <summary>
        /// Guards every access to _bssidSignalOverTime, which is written from a Task.Run worker and
        /// from event handlers.
        /// </summary>
        private readonly object _bssidSignalMutex;
        /// <summary>
        /// Set when a scan starts; true only for the Sniffer scanner type.
        /// </summary>
        private bool _useTxPower = false;
        /// <summary>
        /// Compared by reference against the BSSID objects of the selected ESSID when drawing.
        /// </summary>
        private IBssidDetails _bssidHighlighted;
        private SubscriptionToken _channelUpdatedToken;

        [ImportingConstructor]
        public EssidSignalOverTimeViewModel(
            IEventAggregator eventAggregator,
            ScanningStateModel scanningStateModel,
            Infrastructure.Interfaces.IAppSettingsAccessor setttingsAccessor,
            ITimeframeSynchronizer timeframeSynchronizer
            ) : base(eventAggregator, setttingsAccessor, timeframeSynchronizer, scanningStateModel)
        {
            // The mutex and dictionary are created before AttachEvents, so no handler can run
            // against a null lock object or map.
            this._eventAggregator = eventAggregator;
            this._bssidSignalMutex = new object();
            this._bssidSignalOverTime = new Dictionary<ulong, SortedList<DateTime, float>>();

            this.AttachEvents();
        }

        private void AttachEvents()
        {
            this._eventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(this.OnScanningStateChanged, false);

            // Stores the highlighted BSSID and redraws so its line is emphasised.
            this._eventAggregator.GetEvent<BssidHighlightedEvent>().Subscribe(
                bssid =>
                {
                    if (this._bssidSignalOverTime == null)
                    {
                        return;
                    }

                    this._bssidHighlighted = bssid;
                    this.UpdateGraph(false);
                },
                false);
            this._eventAggregator.GetEvent<ClearViewsRequestEvent>().Subscribe((args) => this.ClearBssidSignalOverTime(), false);
        }

        /// <summary>
        /// Any state change wipes the data and subscriptions; only StartedScanning goes on to load
        /// history and resubscribe.
        /// </summary>
        private async void OnScanningStateChanged(ScanningState state)
        {
            this.ClearBssidSignalOverTime();

            if (state != ScanningState.StartedScanning)
            {
                return;
            }

            // Chosen before the history load, which reads it to drop segments without TX power.
            this._useTxPower = this._scanningStateModel.ScannerType == ScannerTypes.Sniffer;
            // Must be set before Task.Run, because UpdateBssidSignalOverTime returns at once when
            // no ESSID is selected.
            this._selectedEssid = _scanningStateModel.SelectedEssid;

            // The history is loaded off the calling thread; the graph is redrawn and live updates
            // subscribed only after it completes.
            await Task.Run(() => this.UpdateBssidSignalOverTime());

            this.UpdateGraph(false);
            // Drops any earlier tokens so each update event has at most one handler from this
            // model.
            if (this._essidDetailsToken != null)
            {
                this._eventAggregator.GetEvent<EssidDetailsUpdatedEvent>().Unsubscribe(this._essidDetailsToken);
            }

            if (this._channelUpdatedToken != null)
            {
                this._eventAggregator.GetEvent<ChannelUpdatedEvent>().Unsubscribe(this._channelUpdatedToken);
            }

            this._essidDetailsToken = this._eventAggregator.GetEvent<EssidDetailsUpdatedEvent>().Subscribe(this.OnEssidDetailsUpdated, true);
            this._channelUpdatedToken = this._eventAggregator.GetEvent<ChannelUpdatedEvent>().Subscribe(this.OnChannelUpdated, true);
        }

        private void UpdateBssidSignalOverTime()
        {
            // Nothing to load without a selected ESSID, as after ClearBssidSignalOverTime.
            if (this._selectedEssid == null)
            {
                return;
            }

            lock (_bssidSignalMutex)
            {
                // Rebuilds from scratch, so calling it twice yields the same series rather than
                // doubled points.
                this._bssidSignalOverTime.Clear();
                foreach (IBssidDetails bssidDetails in _selectedEssid.GetBssidDetailsEnumerator().Values)
                {
                    if (!this._bssidSignalOverTime.ContainsKey(bssidDetails.Key))
                    {
                        // Every BSSID gets a series, even one with no segments, so later live
                        // samples have a list to join.
                        this._bssidSignalOverTime.Add(bssidDetails.Key, new SortedList<DateTime, float>());
                    }

                    List<TimeSegment> timeSegments = bssidDetails.GetAllHistoricalTimeSegmentsList();
                    if (timeSegments.Count == 0)
                    {
                        continue;
                    }

                    foreach (TimeSegment currentTimeSegment in timeSegments)
                    {
                        if (currentTimeSegment.AverageSignalPercent.HasValue) //value at this time is not null
                        {
                            // In Sniffer mode a segment whose average TX power is zero or below is
                            // left out.
                            if (_useTxPower && currentTimeSegment.AverageTxPower <= 0)
                            {
                                continue;
                            }

                            int avgSig = currentTimeSegment.AverageSignalPercent.Value;

                            // Each plotted value is also passed to UpdateYAxisBounds.
                            UpdateYAxisBounds(avgSig);
                            try
                            {
                                // SortedList.Add throws ArgumentException on a repeated key, so
                                // for two segments both ending at 10:00:05 with 40 and then 45,
                                // only 40 is kept.
                                _bssidSignalOverTime[bssidDetails.Key].Add(currentTimeSegment.EndTime, avgSig);
                            }
                            catch (ArgumentException) //That TimeSegment already has a SignalSample
                            {
                                //do nothing rather than crash.
                            }
                        }
                    }
                } //end foreach BssidDetails
            } //end lock
        }

        private void OnChannelUpdated(IChannelDetails obj)
        {
            // Channel updates are ignored while no ESSID is selected.
            if (this._bssidSignalOverTime == null || this._selectedEssid == null)
            {
                return;
            }

            AddBssidSignalSamples();
        }

        private void OnEssidDetailsUpdated(IEssidDetails essid)
        {
            // Only updates for the selected ESSID object itself (by reference) add samples; after
            // a clear the selection is null, so every update is ignored.
            if (_bssidSignalOverTime == null || essid != this._selectedEssid)
            {
                return;
            }

            this.AddBssidSignalSamples();
        }

        /// <summary>
        /// Adds the current signal of each bssid of the selected essid to _bssidSignalOverTime.
        /// </summary>
        private void AddBssidSignalSamples()
        {
            lock (_bssidSignalMutex)
            {
                foreach (IBssidDetails foundBssidDetails in this._selectedEssid.GetBssidDetailsEnumerator().Values)
                {
                    // BSSIDs with no current reading add no point and, if new, get no series yet.
                    if (!foundBssidDetails.CurrentSignalPercent.HasValue)
                    {
                        continue;
                    }
                    if (!this._bssidSignalOverTime.ContainsKey(foundBssidDetails.Key))
                    {
                        this._bssidSignalOverTime.Add(foundBssidDetails.Key, new SortedList<DateTime, float>());
                    }

                    int currentSig = foundBssidDetails.CurrentSignalPercent.Value;
                    UpdateYAxisBounds(currentSig); 
                    // A reading for a timeframe end time already present, for example from the
                    // history load, is skipped, so one timeframe gives at most one point.
                    if (!_bssidSignalOverTime[foundBssidDetails.Key].ContainsKey(foundBssidDetails.CurrentTimeframeEndTime))
                    {
                        try
                        {
                            _bssidSignalOverTime[foundBssidDetails.Key].Add(foundBssidDetails.CurrentTimeframeEndTime, currentSig);
                        }
                        catch (Exception ex) when (ex is ArgumentException || ex is KeyNotFoundException) //That TimeSegment already has a SignalSample
                        {
                            //do nothing rather than crash.
                        }
                    }
                }
            }

            // Redrawn after the lock is released, once per batch of samples.
            this.UpdateGraph(false);
        }

        /// <summary>
        /// Clears bssid details key/value collection, chart data.
        /// </summary>
        private void ClearBssidSignalOverTime()
        {
            // Unsubscribing first stops live updates from refilling the map once it is cleared.
            if (this._essidDetailsToken != null)
            {
                this._eventAggregator.GetEvent<EssidDetailsUpdatedEvent>().Unsubscribe(this._essidDetailsToken);
            }

            if (this._channelUpdatedToken != null)
            {
                this._eventAggregator.GetEvent<ChannelUpdatedEvent>().Unsubscribe(this._channelUpdatedToken);
            }

            // With no selection, CreateGraphImage returns null and channel and ESSID updates add
            // nothing.
            this._selectedEssid = null;
            
            lock (_bssidSignalMutex)
            {
                this._bssidSignalOverTime.Clear();
            }
        }

        internal override BitmapSource CreateGraphImage(SizeParameters size)
        {
            if (this._bssidSignalOverTime == null || this._selectedEssid == null)
            {
                // Returns null rather than an empty image when nothing is selected.
                return null;
            }
            BitmapSource returnGraph;
            // The time window, the last scan time and the current Y-axis bounds set the chart's
            // frame.
            var chartData = new DataOverTimeDrawableData(TimeWindow, _scanningStateModel.ItsLastScanDateTime, ItsYAxisMin, ItsYAxisMax);
            IBssidDetails bssidFoundMatch = null;
            lock (_bssidSignalMutex)
            {
            foreach (KeyValuePair<ulong, SortedList<DateTime, float>> point in _bssidSignalOverTime)
            {
                bssidFoundMatch = null;
                // A series whose BSSID is no longer listed under the selected ESSID is not drawn,
                // though it stays in the map.
                _selectedEssid.GetBssidDetailsEnumerator().TryGetValue(point.Key, out bssidFoundMatch);
                if (bssidFoundMatch == null)
                {
                    continue;
                }
                if (bssidFoundMatch == this._bssidHighlighted)
                {
                    var branded = this._lineColor.ToSolidColorBrush();
                    // The highlighted BSSID is drawn 5.0 wide in the fixed colour; the others are
                    // drawn 3.0 wide.
                    chartData.AddDrawableLine(point.Value, branded, DashStyles.Solid, 5.0f);
                }
                else // plot the line with the color already assigned by colorService
                {
                    var colorForBssid = GraphColorService.GetColorForBssid(bssidFoundMatch).ToSolidColorBrush();
                    chartData.AddDrawableLine(point.Value, colorForBssid, DashStyles.Solid, 3.0f);
                }
            }
            // The bitmap is rendered inside the lock, so the series cannot change while they are
            // drawn.
            returnGraph = chartData.GetBitmap(size);
            }
            return returnGraph;
        }
    }
}
