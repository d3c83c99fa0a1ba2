/*
 * Keeps the time-graph data for the current scanning view: a per-channel signal-strength series, a
 * per-adapter record of capture channels over time, and segment collections for the network,
 * access point, client and overall statistics. Event-aggregator handlers fill and clear this state
 * as the scanning state, live status, adapters, capture channels and selections change. Scan-cycle
 * events are throttled: the first cycle arms a 250 ms one-shot timer, and its callback loads
 * spectrum samples and refreshes the collection for the current view. The graphs read the window
 * edges from GetTimeGraphsDataInitialTime and GetTimeGraphsDataLatestTime and their data from
 * GetTimeSegmentCollection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Enums;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Services;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using CaptureMode = RalnoVan.Tonic.Common.Enums.TonicCaptureType;

namespace RalnoVan.NetworksPresenter.Windows.Services
{
    [Export(typeof(ITimeGraphDataService))]
    public partial class TimeGraphDataService : ITimeGraphDataService, IDisposable
    {
        #region private fields

        private readonly IEventAggregator _eventAggregator;
        private readonly ScanningStateModel _scanningStateModel;
        private readonly ICaptureHandler _captureHandler;
        private readonly IGlobalWiFiStatsService _globalWiFiStatsService;
        private readonly IWiFiCollectionsService _wifiCollectionsService;
        private readonly ITrimService _trimService;

        /// <summary>
        /// This object and _timeStampLocker are never locked in the methods here; the latest-time
        /// fields are guarded by _multiThreadedAccessLockOnTimeGraphDataServices instead.
        /// </summary>
        private readonly object _locker = new object();

        /// <summary>
        /// The ESSID whose segments are loaded in the Essid state, and in the Networks state when a
        /// coverage network is set. ClearAllData sets it back to null, and the ProcessPlaybackFor
        /// methods do nothing while it is null.
        /// </summary>
        private IEssidDetails _essidDetails;

        /// <summary>
        /// The BSSID loaded in the Bssid state, taken from the model's selection when the state
        /// changes or a bulk load runs. The throttled refresh reuses it without reading the model
        /// again.
        /// </summary>
        private IBssidDetails _bssidDetails;

        /// <summary>
        /// The client loaded in the Client state. Its associated BSSID and that BSSID's ESSID also
        /// supply the access point and network collections.
        /// </summary>
        private IClientDetails _clientDetails;

        /// <summary>
        /// Non-null once the scan-cycle subscription exists. The scanning-state handler checks it
        /// so it subscribes only once, and Dispose uses it to unsubscribe.
        /// </summary>
        private SubscriptionToken _scanCycleCompletedToken;

        /// <summary>
        /// Maps each channel to a queue of (UTC time, average RSSI) samples. Samples are appended
        /// only to queues whose channel key is already present, and each is stamped with UtcNow as
        /// it arrives, so the head of each queue is its oldest entry.
        /// </summary>
        private readonly ConcurrentDictionary<Channel, ConcurrentQueue<KeyValuePair<DateTime, double>>>
            _channelSpectrumTimeSeriesCollection;

        /// <summary>
        /// A one-shot timer that runs UpdateThrottleTimerCallback. Change(250, Infinite) arms it
        /// and Change(-1, Infinite) cancels a pending run.
        /// </summary>
        private Timer _updateThrottleTimer;

        // Set while a throttled update is pending
        private int _scanCyclesProcessed;

        // Last/currently processing scan
        private ScanCycleCompletedEventArgs _updateThrottleTimerScanCycle;

        // Timestamp lock
        private readonly object _timeStampLocker;

        // Timestamp for capture channel data
        private DateTime _latestChannelTime;

        // Timestamp for channel spectrum data
        private DateTime _latestWiFiStatsTime;

        /// <summary>
        /// Guards _latestChannelTime and _latestWiFiStatsTime. Writers raise them only when the new
        /// stamp is greater, and the latest-time query reads both of them under the same lock.
        /// </summary>
        private readonly object _multiThreadedAccessLockOnTimeGraphDataServices;

        #endregion

        #region public fields

        /// <summary>
        /// The overall statistics segments shown in the Networks state when no coverage network is
        /// set. ClearDataRequestEventHandler leaves this collection alone, and only ClearAllData
        /// empties it.
        /// </summary>
        public ObservableTimeSegmentCollection<WiFiStatsTimeSegment> ItsWiFiStatsTimeSegmentCollection { get; set; }

        /// <summary>
        /// The main device collection, filled by LoadSpectrumTimeDataList from the selected ESSID,
        /// BSSID or client.
        /// </summary>
        public ObservableTimeSegmentCollection<DeviceTimeSegment> ItsTimeSegmentCollection { get; set; }

        /// <summary>
        /// In the Client state, holds the segments of the ESSID the client's access point belongs
        /// to.
        /// </summary>
        public ObservableTimeSegmentCollection<DeviceTimeSegment> ItsNetworkTimeSegmentCollection { get; set; }

        /// <summary>
        /// In the Client state, holds the segments of the access point the client is associated
        /// with.
        /// </summary>
        public ObservableTimeSegmentCollection<DeviceTimeSegment> ItsAPTimeSegmentCollection { get; set; }

        /// <summary>
        /// Maps an adapter index to a queue of (UTC time, capture channel) entries in arrival
        /// order. The setter is private, so callers can only change the dictionary's contents.
        /// </summary>
        public ConcurrentDictionary<int, ConcurrentQueue<Tuple<DateTime, Channel>>> ItsAdapterCaptureChannelTimeList
        {
            get;
            private set;
        }

        /// <summary>
        /// Points at one channel's queue in _channelSpectrumTimeSeriesCollection, or at a new empty
        /// queue. It is reassigned only when a BSSID or client load supplies a channel.
        /// </summary>
        public ConcurrentQueue<KeyValuePair<DateTime, double>> ItsSpectrumTimeDataList { get; private set; }

        #endregion

        #region event handling

        /// <summary>
        /// Subscribes the handlers for the service's lifetime. The scan-cycle subscription is added
        /// later, on the first scanning state above zero.
        /// </summary>
        private void ListenForScanningStateChanges()
        {
            _eventAggregator.GetEvent<ScanningStateChangedEvent>()
                .Subscribe(ScanningStateChangedEventHandler, false);
            _eventAggregator.GetEvent<CaptureChannelChangedEvent>()
                .Subscribe(CaptureChannelChangedEventHandler);

            _eventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(ClearDataRequestEventHandler);
            _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(LiveStatusChangedEventHandler);
            _eventAggregator.GetEvent<AdapterInfoListUpdatedEvent>().Subscribe(AdapterInfoListUpdatedEventHandler);
            _eventAggregator.GetEvent<RestartCaptureRequestEvent>().Subscribe(RestartCaptureRequestEventHandler);
            _eventAggregator.GetEvent<FileScanProcessingCompleteEvent>().Subscribe(FileScanProcessingCompleteEventHandler);
            _eventAggregator.GetEvent<CoverageThresholdsViewEssidSelectionChangedEvent>().Subscribe(CoverageThresholdsViewEssidSelectionChangedEventHandler);
        }

        /// <summary>
        /// Runs after recorded scans have been processed from a file. Scan cycles raised during
        /// processing may have armed the timer, so the pending update is cancelled and the
        /// collections are loaded once from the finished data.
        /// </summary>
        private void FileScanProcessingCompleteEventHandler(int scanCount)
        {
            var diagMsg = string.Format(
                "[TimeGraphDataService] File scan processing complete ({0} scans), performing bulk load...", scanCount);
            Diag.Log(diagMsg);
            
            // Stop the throttle timer before bulk loading data to the collections.
            var updateThrottleTimer = this._updateThrottleTimer;
            if (updateThrottleTimer != null)
            {
                // A due time of -1 cancels the pending run. Any scheduled callback is dropped, and
                // only the bulk load below fills the collections.
                var shouldExitImmediately = updateThrottleTimer.Change(-1, Timeout.Infinite);
            }

            // Reset the throttle flag so the next scan cycle can start the throttle timer again.
            Interlocked.Exchange(ref _scanCyclesProcessed, 0);

            // Perform bulk load of file data to the time segment collections
            this.UpdateTimeSegmentCollections();
            
            // Log the final state
            var wifiStatsCount = this.ItsWiFiStatsTimeSegmentCollection?.Count ?? 0;
            // Only the overall statistics count is logged, so a device view reports 0 here even
            // when its collection was filled.
            Diag.Log($"[TimeGraphDataService] Bulk load complete, {wifiStatsCount} segments loaded");
        }

        /// <summary>
        /// A capture restart drops the selections and the segment collections. The channel queues
        /// and latest-time stamps are not cleared here.
        /// </summary>
        private void RestartCaptureRequestEventHandler(RestartCaptureRequestEventArgs args)
        {
            ClearAllData();
        }

        /// <summary>
        /// Acts only in the Networks state. The collections are always cleared first. While capture
        /// runs, the next throttled refresh refills them; when stopped, they are loaded at once
        /// from the model's coverage ESSID, or from the overall statistics when none is set.
        /// </summary>
        private void CoverageThresholdsViewEssidSelectionChangedEventHandler(IEssidDetails essidDetails)
        {
            var captureState = _scanningStateModel.GetScanningState();
            if (captureState != ScanningState.Networks)
                return;

            ClearAllData();
            if (_scanningStateModel.GetIsRunning())
                return;

            if (_scanningStateModel.CoverageEssidDetails != null)
            {
                this._essidDetails = _scanningStateModel.CoverageEssidDetails;
                ProcessPlaybackForEssid();
            }
            else
                ProcessPlaybackWiFiStats();
        }

        /// <summary>
        /// Unlike ClearAllData, this also empties the spectrum list and every adapter channel
        /// queue, and resets both latest-time stamps. It keeps the overall statistics collection
        /// and the selections.
        /// </summary>
        private void ClearDataRequestEventHandler(EventArgs args)
        {
            // Clear all time segment Collections
            var apTimeSegmentCollection = ItsAPTimeSegmentCollection;
            apTimeSegmentCollection.ClearTimeSegments();
            var networkTimeSegmentCollection = ItsNetworkTimeSegmentCollection;
            networkTimeSegmentCollection.ClearTimeSegments();
            var spectrumTimeDataList = ItsSpectrumTimeDataList;
            // The queue is drained rather than replaced, so the channel queue it points at in
            // _channelSpectrumTimeSeriesCollection is emptied as well.
            while (spectrumTimeDataList.TryDequeue(out var item)) { }

            var timeSegmentCollection = ItsTimeSegmentCollection;
            timeSegmentCollection.ClearTimeSegments();
            foreach (var channelTimeQueue in ItsAdapterCaptureChannelTimeList.Values)
            {
                while (channelTimeQueue.TryDequeue(out var result)) { }
            }

            // After this reset, GetTimeGraphsDataLatestTime falls back to segment timestamps or
            // UtcNow until new samples arrive.
            lock (_multiThreadedAccessLockOnTimeGraphDataServices)
            {
                this._latestWiFiStatsTime = DateTime.MinValue;
                this._latestChannelTime = DateTime.MinValue;
            }
        }

        /// <summary>
        /// Any live-status change discards all adapter channel history. When capture starts, an
        /// empty queue is created again for each adapter index known to the capture handler.
        /// </summary>
        private void LiveStatusChangedEventHandler(bool isRunning)
        {
            var adapterCaptureChannelTimeList = ItsAdapterCaptureChannelTimeList;
            adapterCaptureChannelTimeList.Clear();

            if (!isRunning)
                return;

            var adapterIndexes = _captureHandler.CaptureChannelList.Keys.ToList();
            SetupTimeGraphsChannelDataList(adapterIndexes);
        }

        /// <summary>
        /// Ignored when capture is not running. Every adapter in one notification gets the same
        /// timestamp, so channel changes reported together line up on the graph.
        /// </summary>
        private void CaptureChannelChangedEventHandler(Dictionary<int, Channel> captureChannelList)
        {
            if (!_scanningStateModel.GetIsRunning())
                return;

            var latestTimeStamp = DateTime.UtcNow;
            foreach (var pair in captureChannelList)
            {
                if (ItsAdapterCaptureChannelTimeList.TryGetValue(pair.Key, out var channelTimeQueue))
                {
                    channelTimeQueue.Enqueue(
                        new Tuple<DateTime, Channel>(latestTimeStamp, pair.Value)
                    );
                }
                else
                {
                    // An adapter with no queue yet, for example one missing from the last adapter
                    // list, gets a new queue seeded with this entry.
                    var newChannelTimeQueue = new ConcurrentQueue<Tuple<DateTime, Channel>>();

                    newChannelTimeQueue.Enqueue(
                        new Tuple<DateTime, Channel>(latestTimeStamp, pair.Value)
                    );
                    ItsAdapterCaptureChannelTimeList[pair.Key] = newChannelTimeQueue;
                }
            }

            // Example: if the stored channel time is t=10s and this batch is stamped t=12s, the
            // stored value becomes t=12s; a smaller stamp leaves it unchanged.
            lock (_multiThreadedAccessLockOnTimeGraphDataServices)
            {
                if (latestTimeStamp > this._latestChannelTime)
                    this._latestChannelTime = latestTimeStamp;
            }
        }

        /// <summary>
        /// Ignored when there is no list or adapter collection, or when capture is not running.
        /// Otherwise the adapter history is rebuilt from the reported indexes, and earlier entries
        /// are lost.
        /// </summary>
        private void AdapterInfoListUpdatedEventHandler(AdapterInfoList adapterInfoList)
        {
            if (adapterInfoList == null || adapterInfoList.Adapters == null)
                return;

            if (!_scanningStateModel.GetIsRunning())
                return;
            ItsAdapterCaptureChannelTimeList.Clear();

            var adapterIndexes = adapterInfoList.Adapters.Select(a => a.Index).ToList();
            SetupTimeGraphsChannelDataList(adapterIndexes);
        }

        /// <summary>
        /// The update delegate returns the existing queue, so an index already present keeps its
        /// history and only new indexes get an empty queue. A null list adds nothing, but the
        /// change event is still published so listeners rebuild their series.
        /// </summary>
        private void SetupTimeGraphsChannelDataList(List<int> indexes)
        {
            foreach (var index in indexes ?? new List<int>())
                ItsAdapterCaptureChannelTimeList.AddOrUpdate(index, new ConcurrentQueue<Tuple<DateTime, Channel>>(), (a, q) => q);

            _eventAggregator.GetEvent<CaptureChannelSeriesListChangedEvent>().Publish(EventArgs.Empty);
        }

        /// <summary>
        /// Each state change drops the old selection and collections, then loads the new view at
        /// once from the model's selection, so the graph is filled before the first throttled
        /// refresh.
        /// </summary>
        private void ScanningStateChangedEventHandler(ScanningState scanningState)
        {
            ClearAllData();

            // Any state above zero starts the scan-cycle subscription, which is delivered on a
            // background thread. The token check prevents a second subscription on later state
            // changes.
            if (scanningState > 0 && _scanCycleCompletedToken == null)
            {
                _scanCycleCompletedToken = _eventAggregator.GetEvent<ScanCycleCompletedEvent>()
                    .Subscribe(ScanCycleCompletedEventHandler, ThreadOption.BackgroundThread, true);
            }

            switch (scanningState)
            {
                case ScanningState.Networks:
                    if (_scanningStateModel.CoverageEssidDetails != null)
                    {
                        _essidDetails = _scanningStateModel.CoverageEssidDetails;
                        ProcessPlaybackForEssid();
                    }
                    else
                        ProcessPlaybackWiFiStats();
                    break;
                case ScanningState.Essid:
                    _essidDetails = _scanningStateModel.SelectedEssidDetails;
                    ProcessPlaybackForEssid();
                    break;
                case ScanningState.Bssid:
                    _bssidDetails = _scanningStateModel.SelectedBssidDetails;
                    ProcessPlaybackForBssid();
                    break;
                case ScanningState.Client:
                    _clientDetails = _scanningStateModel.SelectedClientDetails;
                    ProcessPlaybackForClient();
                    break;
            }
        }

        #endregion

        #region time segments

        /// <summary>
        /// Replaces the overall statistics collection with the segments the global statistics
        /// service holds now.
        /// </summary>
        private void ProcessPlaybackWiFiStats()
        {
            var timeSegments = _globalWiFiStatsService.GetTimeSegments();
            LoadWiFiStatsTimeSegments(timeSegments);
        }

        /// <summary>
        /// Runs on a background thread for each scan cycle. The cycle is always stored, but only
        /// the call that changes the flag from 0 to 1 arms the timer. Example: cycles at 0, 100 and
        /// 200 ms arm the timer once, and the callback at about 250 ms processes only the 200 ms
        /// cycle.
        /// </summary>
        private void ScanCycleCompletedEventHandler(ScanCycleCompletedEventArgs scanCycle)
        {

            try
            {
                _updateThrottleTimerScanCycle = scanCycle;

                if (Interlocked.Exchange(ref _scanCyclesProcessed, 1) == 0)
                {
                    var updateThrottleTimer = _updateThrottleTimer;
                    if (updateThrottleTimer == null)
                        return;
                    // The timer is one-shot, so later cycles cannot push the update back, and at
                    // most one update runs per 250 ms window.
                    updateThrottleTimer.Change(250, Timeout.Infinite);
                }
            }
            catch (Exception e)
            {
                Diag.Log("[TimeGraphDataService] ERROR in ScanCycleCompletedEventHandler: " + e + "\n" + e.StackTrace);
            }

        }

        /// <summary>
        /// Runs on a timer thread.
        /// </summary>
        private void UpdateThrottleTimerCallback(object o)
        {
            try
            {
                // Now that we have entered the timer thread, we need to atomically reset the flag for another
                // scan cycle to kick the throttle timer off again.
                Interlocked.Exchange(ref _scanCyclesProcessed, 0);

                // Reads the latest stored cycle, which may already be newer than the cycle that
                // armed the timer.
                UpdateTimeSegmentCollectionsEx(_updateThrottleTimerScanCycle);
            }
            catch (Exception e)
            {
                Diag.Log("[TimeGraphDataService] ERROR in UpdateThrottleTimer_Callback: " + e + "\n" + e.StackTrace);
            }
        }

        /// <summary>
        /// Adds the cycle's per-channel RSSI samples, then refreshes the collection for the current
        /// state. Except for the Networks coverage case, it reuses the stored ESSID, BSSID or
        /// client rather than reading the model's selection again, which
        /// UpdateTimeSegmentCollections does.
        /// </summary>
        private void UpdateTimeSegmentCollectionsEx(ScanCycleCompletedEventArgs sc)
        {
            try
            {
                // Load in spectrum data
                var channelDetailsDictionary = sc?.ChannelDetails;
                if (channelDetailsDictionary != null)
                {
                    // Load in spectrum data from this cycle
                    foreach (var entry in channelDetailsDictionary)
                        UpdateChannelSpectrumTimeSeriesCollection(entry.Value);
                }

                // A state outside the four cases, such as zero, leaves the collections as they
                // are, though spectrum samples were still added.
                var scanningState = _scanningStateModel.GetScanningState();
                switch (scanningState)
                {
                    case ScanningState.Networks:
                        if (_scanningStateModel.CoverageEssidDetails != null)
                        {
                            _essidDetails = _scanningStateModel.CoverageEssidDetails;
                            ProcessPlaybackForEssid();
                        }
                        else
                            ProcessPlaybackWiFiStats();
                        break;
                    case ScanningState.Essid:
                        ProcessPlaybackForEssid();
                        break;
                    case ScanningState.Bssid:
                        ProcessPlaybackForBssid();
                        break;
                    case ScanningState.Client:
                        ProcessPlaybackForClient();
                        break;
                }
            }
            catch (Exception ex)
            {
                Diag.Log("[TimeGraphDataService] ERROR in ProcessChannelUpdate: " + ex + "\n" + ex.StackTrace);
            }
        }

        /// <summary>
        /// Turns one channel's cycle summary into a timestamped average RSSI sample. The sample is
        /// dropped when that channel has no queue in _channelSpectrumTimeSeriesCollection, because
        /// this method never creates queues.
        /// </summary>
        private void UpdateChannelSpectrumTimeSeriesCollection(ChannelDetails channelDetails)
        {
            if (channelDetails == null) 
                return;

            var channel = new Channel(channelDetails.CenterChannel, channelDetails.ChannelWidth);
            if (channel == null) 
                return;

            // The cast to double matches the sample type that ItsSpectrumTimeDataList exposes to
            // the graphs.
            var rssi = (double)channelDetails.Average_RSSI;

            // This lookup depends on Channel equality for the centre channel and width pair. A
            // channel that was never added as a key is ignored.
            _channelSpectrumTimeSeriesCollection.TryGetValue(channel, out var timestampQueue);
            if (timestampQueue == null)
                return;

            var timeStamp = DateTime.UtcNow;
            timestampQueue.Enqueue(new KeyValuePair<DateTime, double>(timeStamp, rssi));

            lock (_multiThreadedAccessLockOnTimeGraphDataServices)
            {
                // Save the latest timestamp for delivery to the GUI layer
                if (timeStamp > _latestWiFiStatsTime)
                    _latestWiFiStatsTime = timeStamp;
            }
        }

        // Discard all channel and rssi entries older than the argument: lastChangeInDisplayWindow
        private void RemoveOldChannelSpectrumTimeSeriesCollection(DateTime lastChangeInDisplayWindow)
        {
            // Remove old data from the adapter capture channel lists
            foreach (var channelTimeList in ItsAdapterCaptureChannelTimeList.Values)
            {
                // Stops at the first entry that is not older than the cutoff. Entries are appended
                // with rising timestamps, so everything behind it is newer. Example: with a cutoff
                // of t=20s and heads at t=15s, 18s and 22s, the first two are removed.
                while (true)
                {
                    if (!channelTimeList.TryPeek(out var channel) || channel == null)
                        break;

                    if (channel.Item1 >= lastChangeInDisplayWindow) 
                        break;

                    // The peek and the dequeue are separate steps, so an entry that another thread
                    // removes in between is not removed twice; the loop simply peeks again.
                    channelTimeList.TryDequeue(out var item);
                }
            }

            // Remove older data from channelSpectrumTimeSeriesCollection
            foreach (var channel in _wifiCollectionsService.GetChannelList().Keys)
            {
                // Only channels that the collections service lists are trimmed, so a queue for an
                // unlisted channel keeps all its samples.
                _channelSpectrumTimeSeriesCollection.TryGetValue(channel, out var spectrumCollection);
                if (spectrumCollection == null) 
                    continue;

                while (true)
                {
                    if (!spectrumCollection.TryPeek(out var value))
                        break;

                    if (value.Key >= lastChangeInDisplayWindow) break;
                    spectrumCollection.TryDequeue(out var item);
                }

            }
        }

        /// <summary>
        /// Always replaces the main device collection. The spectrum list changes only when a
        /// channel is given, which happens in BSSID and client views, so an ESSID load leaves it
        /// pointing at its previous queue.
        /// </summary>
        private void LoadSpectrumTimeDataList(List<DeviceTimeSegment> timeSegments, ChannelInfo channelInfo = null)
        {
            var dataSource = ItsTimeSegmentCollection;
            dataSource.UpdateTimeSegments(timeSegments);

            if (channelInfo == null)
                return;

            // The channel is built from the primary frequency and width in MHz and looked up in
            // the spectrum map. A missing queue gives an empty one that no scan cycle ever fills.
            var channel = new Channel(channelInfo.PrimaryFrequency, channelInfo.ChannelWidthMhz);
            _channelSpectrumTimeSeriesCollection.TryGetValue(channel, out var timestampQueue);
            if (timestampQueue == null)
                timestampQueue = new ConcurrentQueue<KeyValuePair<DateTime, double>>();

            ItsSpectrumTimeDataList = timestampQueue;
        }

        /// <summary>
        /// Replaces the overall statistics collection with the given list.
        /// </summary>
        private void LoadWiFiStatsTimeSegments(List<WiFiStatsTimeSegment> timeSegments)
            => ItsWiFiStatsTimeSegmentCollection.UpdateTimeSegments(timeSegments);

        #endregion
        #region Collection Update
        /// <summary>
        /// Does nothing when no ESSID is selected. ESSID segments are already device segments, so
        /// no cast is needed, and no channel is passed.
        /// </summary>
        private void ProcessPlaybackForEssid()
        {
            if (_essidDetails == null)
                return;

            var timeSegments = _essidDetails.GetTimeSegments();
            LoadSpectrumTimeDataList(timeSegments);
        }

        /// <summary>
        /// BSSID segments are cast to device segments, so every element must be one or the cast
        /// throws. The BSSID's override channel picks the spectrum series to show.
        /// </summary>
        private void ProcessPlaybackForBssid()
        {
            if (_bssidDetails == null)
                return;

            var timeSegments = _bssidDetails.GetTimeSegments().Cast<DeviceTimeSegment>().ToList();
            LoadSpectrumTimeDataList(timeSegments, _bssidDetails.OverrideChannel);
        }

        /// <summary>
        /// Loads the client's own segments and uses its access point's override channel, if there
        /// is an access point, for the spectrum series. The access point and network collections
        /// are filled only when those parents exist; otherwise they keep what they held, which is
        /// empty after a clear.
        /// </summary>
        private void ProcessPlaybackForClient()
        {
            if (_clientDetails == null)
                return;

            var timeSegments = _clientDetails.GetTimeSegments().Cast<DeviceTimeSegment>().ToList();
            LoadSpectrumTimeDataList(timeSegments, _clientDetails.AssociatedBssidDetails?.OverrideChannel);

            if (_clientDetails.AssociatedBssidDetails == null)
                return;

            var apTimeSegments = _clientDetails.AssociatedBssidDetails.GetTimeSegments().Cast<DeviceTimeSegment>()
                .ToList();
            ItsAPTimeSegmentCollection.UpdateTimeSegments(apTimeSegments);

            if (_clientDetails.AssociatedBssidDetails.EssidDetails != null)
            {
                var networkTimeSegments = _clientDetails.AssociatedBssidDetails.EssidDetails.GetTimeSegments();
                ItsNetworkTimeSegmentCollection.UpdateTimeSegments(networkTimeSegments);
            }
        }

        /// <summary>
        /// Reads the current selection from the model for each state before loading, unlike the
        /// throttled path. It is used for the bulk load after file processing.
        /// </summary>
        private void UpdateTimeSegmentCollections()
        {
            var captureState = _scanningStateModel.GetScanningState();
            switch (captureState)
            {
                case ScanningState.Networks:
                    if (_scanningStateModel.CoverageEssidDetails != null)
                    {
                        _essidDetails = _scanningStateModel.CoverageEssidDetails;
                        ProcessPlaybackForEssid();
                    }
                    else
                        ProcessPlaybackWiFiStats();
                    break;
                case ScanningState.Essid:
                    _essidDetails = _scanningStateModel.SelectedEssidDetails;
                    ProcessPlaybackForEssid();
                    break;
                case ScanningState.Bssid:
                    _bssidDetails = _scanningStateModel.SelectedBssidDetails;
                    ProcessPlaybackForBssid();
                    break;
                case ScanningState.Client:
                    _clientDetails = _scanningStateModel.SelectedClientDetails;
                    ProcessPlaybackForClient();
                    break;
            }
        }

        /// <summary>
        /// The argument must have a value, because reading Value on an empty nullable throws
        /// InvalidOperationException. The network and access point collections are given only in
        /// the Client state; in other states those graph types get the main device collection.
        /// </summary>
        public ObservableTimeSegmentCollection<DeviceTimeSegment> GetTimeSegmentCollection(TimeGraphsType? timeGraphsType)
        {
            if (timeGraphsType.Value == TimeGraphsType.Network &&
                _scanningStateModel.GetScanningState() == ScanningState.Client)
                return ItsNetworkTimeSegmentCollection;

            if (timeGraphsType.Value == TimeGraphsType.AccessPoint &&
                _scanningStateModel.GetScanningState() == ScanningState.Client)
                return ItsAPTimeSegmentCollection;

            // In Networks state with no coverage network, the overall statistics collection is
            // asked for. Its segments are not device segments, so this gives null: there is no
            // device collection to draw.
            if (_scanningStateModel.GetScanningState() == ScanningState.Networks &&
                _scanningStateModel.CoverageEssidDetails == null)
                return (object)ItsWiFiStatsTimeSegmentCollection as ObservableTimeSegmentCollection<DeviceTimeSegment>;

            return ItsTimeSegmentCollection;
        }

        /// <summary>
        /// Returns the lowest initial time that all time segments are valid. This is used
        /// to determine the minimum that the window length may be without encountering null
        /// time segments for any of the time segment collections.
        /// </summary>
        public DateTime GetTimeGraphsDataInitialTime()
        {
            // While capture runs, the search starts at UtcNow, so the result is never later than
            // now. When stopped it starts at MaxValue, so that any stored time wins.
            var initialTime = _scanningStateModel.GetIsRunning() ? DateTime.UtcNow : DateTime.MaxValue;

            // Start with the adapter channel hopper proper
            foreach (var channelTimeList in ItsAdapterCaptureChannelTimeList.Values)
            {
                if (channelTimeList == null)
                    continue;

                // Only the queue heads are checked. Each queue is in time order, so a head is its
                // oldest entry.
                if (!channelTimeList.TryPeek(out var firstCaptureChannelDetails)) 
                    continue;

                if (firstCaptureChannelDetails == null) 
                    continue;

                if (firstCaptureChannelDetails.Item1 < initialTime)
                    initialTime = firstCaptureChannelDetails.Item1;
            }

            // Then the spectrum power time series
            if (ItsSpectrumTimeDataList != null)
                if (ItsSpectrumTimeDataList.Count > 0)
                {
                    // Copying to an array takes a snapshot, so the first element read here cannot
                    // be removed between the count check and the read.
                    var timeSegments = ItsSpectrumTimeDataList.ToArray();
                    if (timeSegments[0].Key < initialTime)
                        initialTime = timeSegments[0].Key;
                }

            // Example: running at t=10s, an adapter head at t=2s and a first segment at t=5s give
            // t=2s.
            if (ItsNetworkTimeSegmentCollection != null)
                if (ItsNetworkTimeSegmentCollection.Count > 0)
                    if (ItsNetworkTimeSegmentCollection[0].TimeStamp < initialTime)
                        initialTime = ItsNetworkTimeSegmentCollection[0].TimeStamp;

            if (ItsAPTimeSegmentCollection != null)
                if (ItsAPTimeSegmentCollection.Count > 0)
                    if (ItsAPTimeSegmentCollection[0].TimeStamp < initialTime)
                        initialTime = ItsAPTimeSegmentCollection[0].TimeStamp;

            if (ItsTimeSegmentCollection != null)
                if (ItsTimeSegmentCollection.Count > 0)
                    if (ItsTimeSegmentCollection[0].TimeStamp < initialTime)
                        initialTime = ItsTimeSegmentCollection[0].TimeStamp;

            // When stopped and every source is empty, the search value is still MaxValue, and
            // UtcNow is returned so callers never get an unusable edge.
            return initialTime == DateTime.MaxValue ? DateTime.UtcNow : initialTime;
        }

        /// <summary>
        /// Returns the latest time held by the time graph data. This is used to
        /// determine the latest edge of the time window.
        /// </summary>
        public DateTime GetTimeGraphsDataLatestTime()
        {
            // MinValue means nothing has been seen yet. It is replaced by the later of the two
            // sample stamps and then by any later last segment.
            var finalTime = DateTime.MinValue;

            lock (_multiThreadedAccessLockOnTimeGraphDataServices)
            {
                if (_latestWiFiStatsTime > _latestChannelTime)
                    finalTime = _latestWiFiStatsTime;
                else
                    finalTime = _latestChannelTime;
            }

            // Each collection's last element is taken as its latest segment, so these checks
            // assume the collections are kept in time order.
            if (ItsNetworkTimeSegmentCollection != null)
            {
                if (ItsNetworkTimeSegmentCollection.Count > 0)
                    if (finalTime < ItsNetworkTimeSegmentCollection[ItsNetworkTimeSegmentCollection.Count - 1]
                        .TimeStamp)
                        finalTime = ItsNetworkTimeSegmentCollection[ItsNetworkTimeSegmentCollection.Count - 1]
                            .TimeStamp;
            }

            if (ItsAPTimeSegmentCollection != null)
            {
                if (ItsAPTimeSegmentCollection.Count > 0)
                    if (finalTime < ItsAPTimeSegmentCollection[ItsAPTimeSegmentCollection.Count - 1].TimeStamp)
                        finalTime = ItsAPTimeSegmentCollection[ItsAPTimeSegmentCollection.Count - 1].TimeStamp;
            }

            if (ItsTimeSegmentCollection != null)
            {
                if (ItsTimeSegmentCollection.Count > 0)
                    if (finalTime < ItsTimeSegmentCollection[ItsTimeSegmentCollection.Count - 1].TimeStamp)
                        finalTime = ItsTimeSegmentCollection[ItsTimeSegmentCollection.Count - 1].TimeStamp;
            }

            // Tests the Live flag in the capture mode, which may hold other flags as well.
            var itsLive = (_scanningStateModel.ItsCaptureMode & CaptureMode.Live) == CaptureMode.Live;
            // Only for a running live capture with some data. Example: a latest time 7 s old
            // exceeds the 5 s limit, so UtcNow is returned and the window keeps moving.
            if (_scanningStateModel.GetIsRunning() && itsLive && (finalTime != DateTime.MinValue))  
            {
                var spanLast = DateTime.UtcNow - finalTime;
                var spanLastDouble = spanLast.TotalSeconds;
                if (spanLastDouble > 5)
                {
                    // There really shouldn't be 5 seconds between scanning cycles.
                    Diag.Log($"[TimeGraphDataService] WARNING: Latest time is {spanLastDouble:F1}s old, returning UtcNow to prevent time window from getting stuck");
                    return DateTime.UtcNow;
                }
            }

            // With no data at all, UtcNow is returned, the same fallback the initial-time query
            // uses.
            if (finalTime != DateTime.MinValue)
                return finalTime;
            return DateTime.UtcNow;
        }

        #endregion

        #region reset

        /// <summary>
        /// Drops the selections and empties the four segment collections. The adapter queues, the
        /// spectrum queues and the latest-time stamps are left as they are.
        /// </summary>
        private void ClearAllData()
        {
            _essidDetails = null;
            _bssidDetails = null;
            _clientDetails = null;

            // Clear all time segment Collections
            ItsWiFiStatsTimeSegmentCollection.ClearTimeSegments();
            ItsTimeSegmentCollection.ClearTimeSegments();
            ItsNetworkTimeSegmentCollection.ClearTimeSegments();
            ItsAPTimeSegmentCollection.ClearTimeSegments();
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Unsubscribes scan cycles first, so no new update is scheduled while the timer is being
        /// disposed. The collections are cleared last.
        /// </summary>
        public void Dispose()
        {
            if (_scanCycleCompletedToken != null)
            {
                _eventAggregator.GetEvent<ScanCycleCompletedEvent>().Unsubscribe(_scanCycleCompletedToken);
                _scanCycleCompletedToken = null;
            }

            // Hands RemoveOldChannelSpectrumTimeSeriesCollection to the trim service as its
            // delegate, if a trim service is present.
            _trimService?.SetDelegate(RemoveOldChannelSpectrumTimeSeriesCollection);

            _updateThrottleTimer?.Dispose();

            ClearAllData();
        }
        #endregion
    }
}
