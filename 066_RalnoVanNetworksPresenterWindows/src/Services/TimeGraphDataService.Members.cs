using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.NetworksPresenter.Windows.Services
{
    public partial class TimeGraphDataService
    {
        /// <summary>
        /// Empty collections, a spectrum queue for each channel of the three bands, the throttle
        /// timer (armed by the scan cycles), and the subscriptions; the trim service is handed the
        /// cleanup of the channel queues.
        /// </summary>
        [ImportingConstructor]
        public TimeGraphDataService(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel,
            ICaptureHandler captureHandler, IGlobalWiFiStatsService globalWiFiStatsService,
            IWiFiCollectionsService wifiCollectionsService, ITrimService trimService)
        {
            _eventAggregator = eventAggregator;
            _scanningStateModel = scanningStateModel;
            _captureHandler = captureHandler;
            _globalWiFiStatsService = globalWiFiStatsService;
            _wifiCollectionsService = wifiCollectionsService;
            _trimService = trimService;

            _timeStampLocker = new object();
            _multiThreadedAccessLockOnTimeGraphDataServices = new object();
            _latestChannelTime = DateTime.MinValue;
            _latestWiFiStatsTime = DateTime.MinValue;

            ItsWiFiStatsTimeSegmentCollection = new ObservableTimeSegmentCollection<WiFiStatsTimeSegment>();
            ItsTimeSegmentCollection = new ObservableTimeSegmentCollection<DeviceTimeSegment>();
            ItsNetworkTimeSegmentCollection = new ObservableTimeSegmentCollection<DeviceTimeSegment>();
            ItsAPTimeSegmentCollection = new ObservableTimeSegmentCollection<DeviceTimeSegment>();
            ItsAdapterCaptureChannelTimeList = new ConcurrentDictionary<int, ConcurrentQueue<Tuple<DateTime, Channel>>>();
            ItsSpectrumTimeDataList = new ConcurrentQueue<KeyValuePair<DateTime, double>>();

            _channelSpectrumTimeSeriesCollection = new ConcurrentDictionary<Channel, ConcurrentQueue<KeyValuePair<DateTime, double>>>();
            foreach (ChannelBand band in new[] { ChannelBand.TwoPointFourGHz, ChannelBand.FiveGHz, ChannelBand.SixGHz })
            {
                foreach (Channel channel in Channel.GetChannels(band, true))
                {
                    _channelSpectrumTimeSeriesCollection.TryAdd(channel, new ConcurrentQueue<KeyValuePair<DateTime, double>>());
                }
            }

            _updateThrottleTimer = new Timer(UpdateThrottleTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
            _trimService?.SetDelegate(RemoveOldChannelSpectrumTimeSeriesCollection);

            ListenForScanningStateChanges();
        }
    }
}
