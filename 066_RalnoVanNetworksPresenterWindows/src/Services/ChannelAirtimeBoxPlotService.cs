/*
 * Keeps one airtime box-plot accumulator per 2.4 GHz and 5 GHz channel and fills it from the
 * shared channel-details collection when aggregator events arrive. While live, each completed
 * channel scan loads the window that ends at the scan time and spans the latest time frame. A
 * capture-selector range change resets every accumulator and loads exactly that range, whether
 * live or not. A time-frame update resets the accumulators once any window has been loaded, but
 * reloads only when not live. Each load records its end time, which later time-frame updates reuse
 * as the end of the reloaded window.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using ChannelFactory = RalnoVan.WiFi.Core.Models.Channel;

namespace RalnoVan.NetworksPresenter.Windows.Services
{
    [Export(typeof(IChannelAirtimeBoxPlotService))]
    public class ChannelAirtimeBoxPlotService : IChannelAirtimeBoxPlotService
    {
		/// <summary>
		/// Keys are fixed at construction from the channel factory, and nothing adds keys later.
		/// Channels in the details collection that have no key here are skipped.
		/// </summary>
		public Dictionary<Channel, ChannelAirtimeBoxPlotDataInfo> ItsChannelToAirtimeBoxPlotInfoMap { get; private set; }
		private Boolean itsIsLive;
        /// <summary>
        /// Stays zero until the first time-frame event, so a scan before then asks for a window
        /// whose start equals its end.
        /// </summary>
        private TimeSpan itsTimeSpan;
        /// <summary>
        /// Holds DateTime.MinValue until the first load, which ProcessTimeFrameUpdated reads as
        /// nothing loaded yet.
        /// </summary>
        private DateTime itsOverrideStartDateTime;

        private readonly IEventAggregator itsEventAggregator;
        private readonly IWiFiCollectionsService itsWiFiCollectionsService;
        private readonly ICaptureNavigationWindowService itsCaptureNavigationWindowService;

        [ImportingConstructor]
        public ChannelAirtimeBoxPlotService(IEventAggregator eventAggregator,
            IWiFiCollectionsService wiFiCollectionsService,
            ICaptureNavigationWindowService captureNavigationWindowService)
        {
            itsEventAggregator = eventAggregator;
            itsWiFiCollectionsService = wiFiCollectionsService;
            itsCaptureNavigationWindowService = captureNavigationWindowService;

            // The map is built before subscribing because every handler reads it.
            InitializeChannelAirtimeBoxPlotInfoMap();
            SubscribeToSuiteEvents();
        }

        private void SubscribeToSuiteEvents()
        {
            itsEventAggregator.GetEvent<ChannelScanCompletedEvent>().Subscribe(ProcessChannelScanCompleted);
            itsEventAggregator.GetEvent<TimeFrameUpdatedEvent>().Subscribe(ProcessTimeFrameUpdated);
            itsEventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Subscribe(ProcessCaptureSelectorTimeRangeChanged);
            itsEventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(ProcessLiveStatusChanged);
            itsEventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(ProcessClearAllDataRequest);
        }

        private void InitializeChannelAirtimeBoxPlotInfoMap()
        {
            // Starts live, so scans are processed before any live-status event arrives.
            itsIsLive = true;
            ItsChannelToAirtimeBoxPlotInfoMap = new Dictionary<Channel, ChannelAirtimeBoxPlotDataInfo>();

            foreach (Channel aChannel in ChannelFactory.GetChannelsForBand(ChannelBand.Band24Ghz, false)
                .Concat(ChannelFactory.GetChannelsForBand(ChannelBand.Band5Ghz, false))) {
                ItsChannelToAirtimeBoxPlotInfoMap.AddOrUpdate(aChannel, new ChannelAirtimeBoxPlotDataInfo());
            }
        }

        private void ProcessLiveStatusChanged(Boolean newLiveStatus)
        {
            itsIsLive = newLiveStatus;
        }

        private void ProcessChannelScanCompleted(ChannelScanInfo channelScanInfo)
        {
            if (!itsIsLive)
                return;

            DateTime aStartTime = channelScanInfo.ScanDateTime;
            // For example, a scan at 12:00:30 with a 30-second frame loads segments from 12:00:00
            // to 12:00:30.
            ProcessDataFromChannelScanStartToDateTime(aStartTime.Subtract(itsTimeSpan), aStartTime);
        }

        private void ProcessCaptureSelectorTimeRangeChanged(CaptureSelectorTimeRangeChangedEventArgs eventArgs)
        {
            foreach (var aChannelAirtimeBoxPlotDataInfo in ItsChannelToAirtimeBoxPlotInfoMap.Values)
                aChannelAirtimeBoxPlotDataInfo.Reset();

            ProcessDataFromChannelScanStartToDateTime(eventArgs.StartDateTime, eventArgs.EndDateTime);
        }

        private void ProcessClearAllDataRequest(EventArgs eventArgs)
        {
            foreach (var aChannelAirtimeBoxPlotDataInfo in ItsChannelToAirtimeBoxPlotInfoMap.Values)
                aChannelAirtimeBoxPlotDataInfo.Reset();
        }

        private void ProcessTimeFrameUpdated(TimeSpan inTimeSpan)
        {
            itsTimeSpan = inTimeSpan;

            // The reset is skipped until some window has been loaded. A reload happens only when
            // not live, because live mode refills on the next scan.
            if (itsOverrideStartDateTime != DateTime.MinValue) {
                foreach (var leAirtimeBoxPlotDataInfo in ItsChannelToAirtimeBoxPlotInfoMap.Values)
                    leAirtimeBoxPlotDataInfo.Reset();

                if (!itsIsLive)
                    ProcessDataFromChannelScanStartToDateTime(itsOverrideStartDateTime.Subtract(inTimeSpan), itsOverrideStartDateTime);
            }
        }

        private void ProcessDataFromChannelScanStartToDateTime(DateTime inStartDateTime, DateTime inEndDateTime) {
            ProcessChannelDetailsFromProvideDateTimeRange(itsWiFiCollectionsService.ItsChannelDetailsCollection, inStartDateTime, inEndDateTime);
		}
		private void ProcessChannelDetailsFromProvideDateTimeRange(ConcurrentDictionary<Channel, ChannelDetails> inChannelToDetailsMap,
													 				DateTime inStartDateTime, DateTime inEndDateTime) {
            foreach (var leChannelDetails in inChannelToDetailsMap.Values) {
                // Maps the raw channel number and band to the map's key type, so a null result or
                // an unknown key skips that channel.
                Channel leChannel = ChannelFactory.GetCorrespondingChannel(leChannelDetails.Channel, leChannelDetails.Band);

				if (leChannel == null || !ItsChannelToAirtimeBoxPlotInfoMap.ContainsKey(leChannel))
					continue;

				var leAirtimeBoxPlotDataInfo = ItsChannelToAirtimeBoxPlotInfoMap[leChannel];

				foreach (ChannelTimeSegment leChannelTimeSegment in
						leChannelDetails.GetSpectralTimeSegmentsBetween(inStartDateTime, inEndDateTime)) {
					// Only segments that carry a measured airtime percentage feed the box plot.
					if (ChannelDetailsCommon.NullableAirtimeUsedPercentage(leChannelTimeSegment) != null)
						leAirtimeBoxPlotDataInfo.AddChannelTimeSegment(leChannelTimeSegment);
				}
				// The stamp and the trim run even when no segment was added, so the accumulator is
				// clipped to the window start.
				leAirtimeBoxPlotDataInfo.ItsLastUpdatedDateTime = inEndDateTime;
				leAirtimeBoxPlotDataInfo.TrimChannelTimeSegmentList(inStartDateTime);
			}

			// Set even when no channel matched, and reused as the window end by the next
			// time-frame update.
			itsOverrideStartDateTime = inEndDateTime;
		}
    }
}
