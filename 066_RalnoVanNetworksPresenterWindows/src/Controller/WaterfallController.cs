/*
 * Keeps the waterfall display data (a time-by-frequency grid of RSSI and amplitude values) for one
 * Wi-Fi channel band and rebuilds it as sweep data, time frame, live state or band change. Events
 * from the event aggregator are the only entry points besides RebuildModel and Dispose. Sweeps for
 * the same live session are appended through UpdateDataSource, while session, time frame,
 * live-state and country changes go through RebuildModel, which recreates the line collection for
 * the selected span and reloads sweeps from the data model. CalculateLastWaterfallData turns the
 * lines into a WaterfallDataDefinition, driven by every other central timer tick while live, or
 * directly after an append when not live. preProcessingWaterfallDataLock serializes rebuilds and
 * appends, operationLock guards the lines and the published definition, and a flag under
 * sanitizingWaterfallDataCollectionLock keeps calculations from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using RalnoVan.Inssider;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Extensions;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Local.WiSpy.Events;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Tonic.Common;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Handlers;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.Tonic.SweepDevice.Events;
using RalnoVan.WiFi.Core;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiSpy;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;
using ChannelBand = RalnoVan.WiFi.Core.Enums.ChannelBand;

namespace RalnoVan.NetworksPresenter.Windows.Controller
{
    public class WaterfallController : IDisposable
    {
        /// <summary>
        /// Set while CalculateLastWaterfallData runs; it is tested and set under
        /// sanitizingWaterfallDataCollectionLock, so a second caller returns at once instead of
        /// computing alongside the first.
        /// </summary>
        private bool preProcessingWaterfallDataRunning;
        /// <summary>
        /// Band number from the constructor; SetSweepDeviceSessionInfo switches on it and
        /// HandleSweepDataAdded drops sweeps whose session ChannelBand differs.
        /// </summary>
        private uint ItsChannelBand;
        /// <summary>
        /// Band edges in MHz from CalculateFrequencyBounds, used to count readings per sweep in
        /// CalculateLastWaterfallData.
        /// </summary>
        private float ItsFrequencyCeilingInMegahertz;
        private float ItsFrequencyFloorInMegahertz;
        /// <summary>
        /// The three subscriptions registered with a strong reference keep their tokens so
        /// UnsubscribeFromEvents can release them.
        /// </summary>
        private SubscriptionToken ItsSweepDataAlteredEventSubscriber;
        private SubscriptionToken ItsTimeFrameUpdatedEventSubscriber;
        private SubscriptionToken ItsCentralTimerElapsedEventSubscriber;
        /// <summary>
        /// Working definition rebuilt on each calculation; it is copied to
        /// ItsWaterfallDataDefinition only when the whole grid is filled.
        /// </summary>
        private WaterfallDataDefinition ItsDataDefinition;
        private IEventAggregator ItsEventAggregator;
        private readonly IWsxDataModel ItsDataModel;
        /// <summary>
        /// Session whose sweeps feed the waterfall; while it is null, rebuilds are skipped and the
        /// next matching sweep's session is adopted.
        /// </summary>
        private ISessionInfo ItsLastSessionInfo;
        private ICaptureNavigationWindowService ItsCaptureNavigationWindowService;
        /// <summary>
        /// Taken from the latest sweep for this band; it selects the amplitude limit used to find
        /// the ceiling RSSI.
        /// </summary>
        private HardwareVersion ItsHardwareVersion;

        /// <summary>
        /// Guards the line collection contents and the published definition.
        /// </summary>
        private readonly object operationLock = new object();
        /// <summary>
        /// Serializes rebuilds and sweep appends so a collection is not replaced while sweeps are
        /// being added.
        /// </summary>
        private readonly object preProcessingWaterfallDataLock = new object();
        private readonly object sanitizingWaterfallDataCollectionLock = new object();

        /// <summary>
        /// Read through the current line collection, so it follows the session given to the newest
        /// collection built by PreProcessWaterfallData.
        /// </summary>
        private ISessionInfo ItsSweepDeviceSessionInfo => ItsWaterfallLineCollection.ItsSweepDeviceSessionInfo;

        public WaterfallLineCollection ItsWaterfallLineCollection { get; protected set; }
        private TimeSpan ItsSelectedTimeSpan { get; set; }

        /// <summary>
        /// Result consumers read; reset to null on clear, device deactivation and live or country
        /// changes.
        /// </summary>
        public WaterfallDataDefinition ItsWaterfallDataDefinition { get; set; }

        public bool ItsIsLiveData { get; set; }

        public bool ItsHasSweepDevice { get; set; }
        public DateTime ItsLiveCaptureStartTime { get; set; }

        /// <summary>
        /// Timestamp of the newest sweep for this band; in live mode it is the end of the displayed
        /// window.
        /// </summary>
        public DateTime ItsSessionLastUpdateDateTime { get; set; }

        /// <summary>
        /// Initialize WaterfallController.
        /// </summary>
        /// <param name="eventAggregator">Prism event aggregator.</param>
        /// <param name="channelBand">The active ChannelBand.</param>
        /// <param name="wsxDataModel">The WSX data model.</param>
        /// <param name="captureNavigationWindowService">The capture navigation window service.</param>
        public WaterfallController(IEventAggregator eventAggregator, uint channelBand, IWsxDataModel wsxDataModel, ICaptureNavigationWindowService captureNavigationWindowService)
        {
            ItsEventAggregator = eventAggregator;
            ItsChannelBand = channelBand;
            ItsDataModel = wsxDataModel;
            ItsCaptureNavigationWindowService = captureNavigationWindowService;
            ItsSessionLastUpdateDateTime = DateTime.Now;

            // Frequency bounds and session info must be set before CreateWaterfallCollection,
            // which passes ItsLastSessionInfo to the new collection.
            LoadSweepDeviceSessionInfo();
            RegisterEventSubscribers();
            CreateWaterfallCollection();
        }

        private void LoadSweepDeviceSessionInfo()
        {
            CalculateFrequencyBounds();
            SetSweepDeviceSessionInfo();
        }

        private void SetSweepDeviceSessionInfo()
        {
            // Only band numbers 2, 5 and 6 set a session; any other value leaves
            // ItsLastSessionInfo as it was.
            switch (ItsChannelBand)
            {
                case 2:
                    ItsLastSessionInfo = SessionInfoHelpers.Get24GSessionInfo(ItsDataModel);
                    break;
                case 5:
                    ItsLastSessionInfo = SessionInfoHelpers.Get5GSessionInfo(ItsDataModel);
                    break;
                case 6:
                    ItsLastSessionInfo = new SessionInfo(ItsDataModel);
                    break;
            }
        }

        private void CalculateFrequencyBounds()
        {
            ChannelBand channelBand = ItsChannelBand.GetWiFiChannelBand();
            ItsFrequencyFloorInMegahertz = channelBand.GetLowestFrequencyInMHz();
            ItsFrequencyCeilingInMegahertz = (float)channelBand.GetHighestFrequencyInMHz();
        }

        private void RegisterEventSubscribers()
        {
            // The true argument keeps these handlers strongly referenced by the Prism event, which
            // is why their tokens are stored and released in Dispose.
            ItsTimeFrameUpdatedEventSubscriber = ItsEventAggregator.GetEvent<TimeFrameUpdatedEvent>().Subscribe(HandleTimeFrameUpdatedEvent, true);
            // CalculateLastWaterfallData(long) receives the timer's tick count and acts only on
            // even counts while live.
            ItsCentralTimerElapsedEventSubscriber = ItsEventAggregator.GetEvent<CentralTimerElapsedEvent>().Subscribe(CalculateLastWaterfallData, true);
            ItsEventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(HandleIsLiveChanged);
            ItsEventAggregator.GetEvent<TonicSweepDeviceActivatedEvent>().Subscribe(HandleHasSweepDeviceEvent);
            ItsEventAggregator.GetEvent<TonicSweepDeviceDeactivatedEvent>().Subscribe(HandleTonicSweepDeviceDeactivated);
            ItsSweepDataAlteredEventSubscriber = ItsEventAggregator.GetEvent<SweepDataAlteredEvent>().Subscribe(HandleSweepDataAdded, true);
            ItsEventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(HandleClearAllRequest);
            ItsEventAggregator.GetEvent<ClearSweepDataRequestEvent>().Subscribe(HandleClearSweepDataRequest);
            ItsEventAggregator.GetEvent<ChannelBandChangedEvent>().Subscribe(HandleChannelBandChanged);
            ItsEventAggregator.GetEvent<CountryChangedEvent>().Subscribe(HandleCountryChanged);
        }

        private void CreateWaterfallCollection()
        {
            ItsHasSweepDevice = false;
            ItsIsLiveData = true;
            ItsLiveCaptureStartTime = DateTime.Now;
            // Starts with a 400-line cap, the same count PreProcessWaterfallData divides the
            // selected span into.
            ItsWaterfallLineCollection = new WaterfallLineCollection(ItsLastSessionInfo)
            {
                ItsMaxLines = 400
            };
        }

        private void HandleTimeFrameUpdatedEvent(TimeSpan newTimeFrame)
        {
            ItsSelectedTimeSpan = newTimeFrame;

            // Without a session there is nothing to reload, but the update event is still
            // published so listeners refresh.
            if (ItsLastSessionInfo != null)
            {
                OperateWithinLock(preProcessingWaterfallDataLock,
                    RebuildModel);
            }

            ItsEventAggregator.GetEvent<WaterfallDataUpdatedOnTimeFrameChangedEvent>().Publish(EventArgs.Empty);
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            UnsubscribeFromEvents();
        }

        /// <summary>
        /// Clear and rebuild the model.
        /// </summary>
        public void RebuildModel()
        {
            // A local copy is checked and used throughout, so another thread clearing
            // ItsLastSessionInfo mid-rebuild does not change the session in use.
            ISessionInfo lastSessionInfo = ItsLastSessionInfo;
            if(lastSessionInfo == null) return;

            // Replaces the line collection before sweeps are loaded, so the rebuild starts from an
            // empty collection sized for the current span.
            PreProcessWaterfallData();

            DateTime startDateTime;
            DateTime lastUpdateDateTime;

            // Live window ends at the last update and starts at the later of capture start and
            // last update minus the span; for capture start 10:00, last update 10:05 and a
            // 2-minute span it starts at 10:03, with a 10-minute span at 10:00.
            if (lastSessionInfo.IsLive)
            {
                DateTime adjustedUpdateDateTime;
                
                // Subtract throws ArgumentOutOfRangeException when the result would fall before
                // DateTime.MinValue; MinValue then makes Math.Max pick the capture start.
                try
                {
                    adjustedUpdateDateTime = ItsSessionLastUpdateDateTime.Subtract(ItsSelectedTimeSpan);
                }
                catch (ArgumentOutOfRangeException)
                {
                    adjustedUpdateDateTime = DateTime.MinValue;
                }

                lastUpdateDateTime = ItsSessionLastUpdateDateTime;
                startDateTime = new DateTime(Math.Max(ItsLiveCaptureStartTime.Ticks, adjustedUpdateDateTime.Ticks));
            }
            else
            {
                // Outside live mode the window comes from the capture navigation service.
                lastUpdateDateTime = ItsCaptureNavigationWindowService.MaxTimeOrLiveModeTime();
                startDateTime = ItsCaptureNavigationWindowService.MinTimeOrLiveModeTime();
            }

            IEnumerable<SweepDataElement> eligibleSweeps =
                ItsDataModel.GetSessionSweepDataForTimeFrame(lastSessionInfo, startDateTime, lastUpdateDateTime);
            
            UpdateDataSource(eligibleSweeps);
        }

        private void UpdateDataSource(IEnumerable<SweepDataElement> data)
        {
            if (data == null)
                return;

            lock (operationLock)
            {
                // Appending and trimming share operationLock so a calculation never sees lines
                // older than the window.
                ItsWaterfallLineCollection.AddSweeps(data);
                SanitizeRssiCollections();
            }

            // The timer handler does nothing when not live, so the grid is recalculated here
            // instead.
            if (!ItsIsLiveData)
                CalculateLastWaterfallData();
        }

        private void UnsubscribeFromEvents()
        {
            // Each token is cleared after unsubscribing, so calling Dispose again does nothing.
            if (ItsSweepDataAlteredEventSubscriber != null)
            {
                ItsEventAggregator.GetEvent<SweepDataAlteredEvent>().Unsubscribe(ItsSweepDataAlteredEventSubscriber);
                ItsSweepDataAlteredEventSubscriber = null;
            }
            
            if (ItsTimeFrameUpdatedEventSubscriber != null)
            {
                ItsEventAggregator.GetEvent<TimeFrameUpdatedEvent>().Unsubscribe(ItsTimeFrameUpdatedEventSubscriber);
                ItsTimeFrameUpdatedEventSubscriber = null;
            }

            if (ItsCentralTimerElapsedEventSubscriber != null)
            {
                ItsEventAggregator.GetEvent<CentralTimerElapsedEvent>().Unsubscribe(ItsCentralTimerElapsedEventSubscriber);
                ItsCentralTimerElapsedEventSubscriber = null;
            }
        }

        private void HandleIsLiveChanged(bool isLiveNetwork)
        {
            ItsIsLiveData = isLiveNetwork;
            
            // A live-state change drops the session and lines; the next matching sweep adopts a
            // session and rebuilds.
            RebuildWaterfallForSweepDeviceSessionInfo();
        }
        
        private void HandleChannelBandChanged(ChannelBand newChannelBand)
        {
            var message = string.Format("[WaterfallController] ChannelBandChangedEvent handled. New ChannelBand: {0}", newChannelBand);
            Debug.WriteLine(message);
            
            ISessionInfo lastSessionInfo = ItsLastSessionInfo;

            if(lastSessionInfo == null) return;

            // Rebuilds with the existing session; ItsChannelBand and the frequency bounds are not
            // changed here.
            OperateWithinLock(preProcessingWaterfallDataLock,
                RebuildModel);
        }

        private void HandleHasSweepDeviceEvent(DeviceIdentifier deviceIdentifier)
        {
            ItsHasSweepDevice = true;
        }

        private void HandleCountryChanged(string countryName)
        {
            RebuildWaterfallForSweepDeviceSessionInfo();
        }

        private void HandleSweepDataAdded(SweepDataAlteredEventArgs<SweepDataElement> args)
        {
            // ItsModel carries the session info of the sweep's device.
            var sweepDeviceSessionInfo = args.ItsModel;

            // Sweeps without a session or from another band are ignored.
            if (sweepDeviceSessionInfo == null
                || sweepDeviceSessionInfo.ChannelBand != ItsChannelBand)
                return;
            
            // Last update time and hardware version are taken before the session check, so they
            // follow the newest sweep for this band even when that sweep is not appended.
            ItsSessionLastUpdateDateTime = ItsDataModel.GetSessionLastUpdateDateTime(sweepDeviceSessionInfo);
            ItsHardwareVersion = sweepDeviceSessionInfo.DeviceVersion;

            // In live mode with a session, only sweeps from the identical session are appended;
            // sweeps from other sessions are dropped.
            if (ItsLastSessionInfo != null && ItsIsLiveData)
            {
                if (!sweepDeviceSessionInfo.SessionIsIdentical(ItsSweepDeviceSessionInfo))
                    return;

                OperateWithinLock(preProcessingWaterfallDataLock,
                    () => UpdateDataSource((IEnumerable<SweepDataElement>)args.ItsSweepDataElement));
                return;
            }

            // Without a session, or when not live, the sweep's session becomes the current one and
            // the waterfall is rebuilt from the data model.
            ItsLastSessionInfo = sweepDeviceSessionInfo;

            OperateWithinLock(preProcessingWaterfallDataLock,
                RebuildModel);
        }

        /// <summary> Process a ClearAllRequest. </summary>
        /// <param name="args"> NoOp data. </param>
        private void HandleClearAllRequest(EventArgs args)
        {
            ClearAllRequest();
            // A full clear also recomputes frequency bounds; a sweep-data-only clear does not.
            CalculateFrequencyBounds();
        }

        /// <summary>
        /// Process <see cref="ClearSweepDataRequestEvent" />.
        /// </summary>
        /// <param name="args"> NoOp data. </param>
        private void HandleClearSweepDataRequest(EventArgs args)
        {
            ClearAllRequest();
        }

        private void HandleTonicSweepDeviceDeactivated(DeviceIdentifier args)
        {
            ItsHasSweepDevice = false;
            // Only the published definition is removed; the lines stay.
            OperateWithinLock(operationLock, () => ItsWaterfallDataDefinition = null);
        }
        
        private void ClearAllRequest()
        {
            // Definition, lines and collection properties are reset under one lock so a
            // calculation sees either all or none of the reset.
            lock (operationLock)
            {
                ItsWaterfallDataDefinition = null;
                ItsWaterfallLineCollection.Clear();
                ItsWaterfallLineCollection.ResetCollectionProperties();
            }
        }

        private void RebuildWaterfallForSweepDeviceSessionInfo()
        {
            // Dropping the session means the check below finds null, so the rebuild waits for
            // HandleSweepDataAdded to adopt a new session.
            ItsLastSessionInfo = null;

            OperateWithinLock(operationLock, () =>
            {
                ItsWaterfallDataDefinition = null;
                ItsWaterfallLineCollection.Clear();
            });
            
            // In live mode the capture restarts now, so RebuildModel's start bound excludes sweeps
            // received before this change.
            if (ItsIsLiveData)
                ItsLiveCaptureStartTime = DateTime.Now;

            if (ItsLastSessionInfo != null)
            {
                OperateWithinLock(preProcessingWaterfallDataLock,
                    RebuildModel);
            }
        }

        /// <summary>
        /// Recreates the waterfall line collection for the selected time frame and resets its aggregation state.
        /// </summary>
        private void PreProcessWaterfallData()
        {
            // Locks the data lock of the collection being replaced while the new one is built.
            lock (ItsWaterfallLineCollection.ItsDataLock)
            {
                var selectedTimeFrame = ItsSelectedTimeSpan;

                var selectedTimeFrameTicks = selectedTimeFrame.Ticks;
                
                // The span is split into 400 lines: 2 minutes is 1,200,000,000 ticks, giving
                // 3,000,000 ticks (0.3 s) per line and 400 max lines; integer division drops any
                // remainder, so a 1001-tick span gives 2 ticks per line and 500 max lines.
                var timePerWaterfallLine = TimeSpan.FromTicks(selectedTimeFrameTicks / 400L);

                ItsWaterfallLineCollection = new WaterfallLineCollection(ItsLastSessionInfo)
                {
                    ItsTimePerWaterfallLine = timePerWaterfallLine,
                    ItsMaxLines = (int)Math.Floor((double)selectedTimeFrameTicks / (double)timePerWaterfallLine.Ticks)
                };

                // The new collection starts with its aggregation state reset.
                ResetAggregationState();
            }
        }

        private void ResetAggregationState()
        {
            ItsWaterfallLineCollection.ResetAggregationState();
        }

        private void SanitizeRssiCollections()
        {
            lock (ItsWaterfallLineCollection.ItsDataLock)
            {
                // An empty collection needs no trimming.
                if (ItsWaterfallLineCollection == null
                    || !ItsWaterfallLineCollection.Any())
                    return;

                // Cutoff is last update minus span in live mode, or the navigation maximum minus
                // span otherwise.
                DateTime oldestAllowedDateTime = ItsSessionLastUpdateDateTime.Subtract(ItsSelectedTimeSpan);

                if (!ItsIsLiveData)
                    oldestAllowedDateTime = ItsCaptureNavigationWindowService.MaxTimeOrLiveModeTime().Subtract(ItsSelectedTimeSpan);

                // Removal stops at the first line not older than the cutoff, so lines are expected
                // in time order, oldest first.
                while (ItsWaterfallLineCollection.Count > 0
                       && ItsWaterfallLineCollection[0].ItsTimestamp < oldestAllowedDateTime)
                {
                    ItsWaterfallLineCollection.RemoveAt(0);
                }
            }
        }

        private void CalculateLastWaterfallData(long channelChangeTimerElapsed)
        {
            // Only even tick counts are handled: count 4 recalculates, count 5 returns; nothing is
            // done when not live.
            var evenEventCount = channelChangeTimerElapsed % 2;
            
            if (evenEventCount != 0 
                || ItsIsLiveData == false)
                return;

            CalculateLastWaterfallData();
        }

        private void CalculateLastWaterfallData()
        {
            float[] rssiToAmplitude;
            int expectedNoiseFloorRssi, expectedCeilingRssi, index, yaxis;
            int[] rssiData;

            lock (sanitizingWaterfallDataCollectionLock)
            {
                // Reentrancy guard: a calculation already in progress makes this call return
                // without work.
                if (preProcessingWaterfallDataRunning)
                    return;

                preProcessingWaterfallDataRunning = true;
            }

            try
            {
                // A collection and a session are both needed to size and fill the grid.
                if (ItsWaterfallLineCollection == null
                    || ItsSweepDeviceSessionInfo == null) return;

                var baselineFrequencyInMegahertz = 0.0f;
                var widthFrequencyPerChannel = 0.0f;
                // A live session takes base frequency and channel width from the device config, a
                // stored one from the session itself; kHz divided by 1000 and Hz divided by
                // 1,000,000 both give MHz.
                if (ItsSweepDeviceSessionInfo.IsLive)
                {
                    IDeviceConfig deviceConfig = ItsSweepDeviceSessionInfo.ItsDeviceConfig;
                    baselineFrequencyInMegahertz = deviceConfig.ItsBaseFrequencyInKiloHertz / 1000f;
                    widthFrequencyPerChannel = (float)deviceConfig.ItsWidthFrequencyInHertz / 1000000f;
                }
                else
                {
                    baselineFrequencyInMegahertz =
                        ItsSweepDeviceSessionInfo.ItsBaseFrequencyInKiloHertz / 1000f;
                    widthFrequencyPerChannel =
                        ItsSweepDeviceSessionInfo.ItsWidthFrequencyInHertz / 1000000.0f;
                }

                // Hardware version 13 uses -36 and every other version -35 as the amplitude limit
                // for the ceiling search.
                var maxAmplitude = ItsHardwareVersion == (HardwareVersion)13 ? -36f : -35f;
                
                // Readings per sweep are the channels from band floor to baseline plus those
                // across the band, plus one: floor 2400, ceiling 2500, baseline 2401 and width 0.5
                // give 2 + 200 + 1 = 203; a baseline below the floor drops the first term, giving
                // 201.
                var numberOfChannels = (uint)((ItsFrequencyFloorInMegahertz <= baselineFrequencyInMegahertz
                    ? (int)Math.Ceiling((baselineFrequencyInMegahertz - ItsFrequencyFloorInMegahertz) /
                                        widthFrequencyPerChannel)
                    : 0)
                                              + Math.Floor((ItsFrequencyCeilingInMegahertz - ItsFrequencyFloorInMegahertz) /
                                                           widthFrequencyPerChannel) + 1d);

                rssiToAmplitude = ItsSweepDeviceSessionInfo.RssiToAmplitude;
                expectedNoiseFloorRssi = ItsSweepDeviceSessionInfo.ExpectedNoiseFloorRssi;
                expectedCeilingRssi = 0;

                // The ceiling is the last index before the first amplitude above the limit: for
                // amplitudes -100, -80, -40, -30 and limit -35 it is 2; if the first entry already
                // exceeds the limit it stays 0.
                for (index = 0; index < rssiToAmplitude.Length; index++)
                {
                    if (rssiToAmplitude[index] > maxAmplitude)
                        break;

                    expectedCeilingRssi = index;
                }

                lock (operationLock)
                {
                    // Finds the smallest last reading strictly between the expected noise floor
                    // and the ceiling: noise floor 10, ceiling 50 and last readings 40, 8, 25 give
                    // 25, which then becomes the noise floor.
                    var lowestRssi = expectedCeilingRssi;

                    foreach (var waterfallLine in ItsWaterfallLineCollection)
                    {
                        if (!waterfallLine.ItsRssi.Any())
                            continue;

                        var lastReading = waterfallLine.ItsRssi[waterfallLine.ItsRssi.Count() - 1];

                        if (lastReading >= lowestRssi)
                            continue;

                        if (lastReading <= expectedNoiseFloorRssi)
                            continue;

                        lowestRssi = lastReading;
                    }

                    // lowestRssi starts at the ceiling, so it is lower only if some line's reading
                    // qualified.
                    if (lowestRssi < expectedCeilingRssi)
                    {
                        expectedNoiseFloorRssi = lowestRssi;
                    }

                    ItsDataDefinition = new WaterfallDataDefinition()
                    {
                        ItsNumberOfWaterfallLines = ItsWaterfallLineCollection.Count,
                        ItsMaxWaterfallLines = ItsWaterfallLineCollection.ItsMaxLines,
                        ItsRssiMap = new List<int[]>(),
                        ItsAmplitudeMap = new List<float[]>(),
                        ItsDeviceModelReadingsPerSweep = (int)numberOfChannels,
                        ItsExpectedNoiseFloorRssi = expectedNoiseFloorRssi,
                        ItsExpectedCeilingRssi = expectedCeilingRssi,
                    };

                    for (yaxis = 0; yaxis < ItsWaterfallLineCollection.Count; yaxis++)
                    {
                        rssiData = ItsWaterfallLineCollection[yaxis].ItsRssi;

                        // Row arrays are added before the length check, sized to the line's own
                        // reading count.
                        ItsDataDefinition.ItsRssiMap.Add(new int[rssiData.Count()]);
                        ItsDataDefinition.ItsAmplitudeMap.Add(new float[rssiData.Count()]);

                        // A line with fewer readings than the computed count ends the calculation
                        // here, so ItsWaterfallDataDefinition keeps its previous value.
                        if (rssiData.Length < numberOfChannels)
                            return;

                        for (var xaxis = 0; xaxis < rssiData.Count(); xaxis++)
                        {
                            ItsDataDefinition.ItsRssiMap[yaxis][xaxis] = rssiData[xaxis];
                            // Each RSSI indexes the amplitude table directly; values below zero or
                            // past the table's end use entry 0.
                            ItsDataDefinition.ItsAmplitudeMap[yaxis][xaxis] =
                                rssiToAmplitude[rssiData[xaxis] < 0 || rssiData[xaxis] >= rssiToAmplitude.Length
                                    ? 0
                                    : rssiData[xaxis]];
                        }
                    }
                }

                // Published only after every line has been copied.
                ItsWaterfallDataDefinition = ItsDataDefinition;
            }
            catch (OutOfMemoryException)
            {
                // Out of memory leaves the published definition unchanged and forces a garbage
                // collection.
                GC.Collect();
            }
            finally
            {
                // The flag is cleared in finally, so early returns and exceptions all allow the
                // next calculation.
                lock (sanitizingWaterfallDataCollectionLock)
                {
                    preProcessingWaterfallDataRunning = false;
                }
            }
        }

        private void OperateWithinLock(object preProcessingWaterfallDataLock, Action TheMethodToDo)
        {
            // The lock object is the caller's argument, so each call site chooses which of the two
            // locks protects the action.
            lock (preProcessingWaterfallDataLock)
            {
                TheMethodToDo();
            }
        }
    }
}
