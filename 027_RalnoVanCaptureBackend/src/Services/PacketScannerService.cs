/*
 * Receives captured packets from the capture handler through a callback and queues them. One
 * background task drains the queue, passing each packet to a metadata processor and publishing
 * events. The class also builds channel schedulers from the shared channel selection
 * (currentChannelsScanning) and asks the capture handler to scan with them. Each scan or monitor
 * method hands a scheduler a new set built from the selection, which is replaced by
 * ScanAllChannels or UpdateCurrentScanningChannelsList. The drain task starts in the constructor,
 * packets only arrive after InitializePacketScanner registers the callback, and Dispose closes the
 * queue and cancels the task.
 */
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Capture.Backend.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Inssider.Common;
using Inssider.Common.Logging;
using RalnoVan.WiFi.Core;

namespace RalnoVan.Capture.Backend.Services
{
    [Export(typeof(IPacketScannerService))]
    public class PacketScannerService : IPacketScannerService, IDisposable
    {
        #region Fields

        readonly IEventAggregator eventAggregator;
        readonly ICaptureHandler captureHandler;
        readonly IWiFiCollectionsService wiFiCollections;
        readonly IAppSettingsAccessor appSettingsAccessor;
        /// <summary>
        /// Unilytics client.
        /// </summary>
        [Import]
        private Lazy<IUnilyticsLogger> unilyticsLogger;

        CancellationTokenSource cancellationTokenSource;
        Task packetProcessor;
        /// <summary>
        /// Unbounded queue between the capture callback, which adds, and ProcessPacketCollection,
        /// which takes; CompleteAdding in Dispose shuts both sides down.
        /// </summary>
        readonly BlockingCollection<PacketMetaData> rawPackets;
        readonly PacketMetaDataProcessor packetMetaDataProcessor;
        /// <summary>
        /// Scan info for the channel of the most recent packet; comparing it with each new packet
        /// detects where one channel's chunk of packets ends.
        /// </summary>
        ChannelScanInfo previousChunkInfo;
        /// <summary>
        /// High-water mark of the queue length, starting at 160 and only ever raised; it is logged
        /// on Dispose, and crossing 160 sends one analytics event.
        /// </summary>
        int maxPacketsInFlight;
        HashSet<Channel> currentChannelsScanning;
        /// <summary>
        /// Set once the analytics event has been attempted, so TrackMaxPacketsInFlight runs at most
        /// once per instance.
        /// </summary>
        bool aboveThreshold;
        DataSourceInfo dataSourceInfo;

        #endregion

        #region Properties

        private bool itsInitializedFlag;
        public bool ItsInitializedFlag
        {
            get { return itsInitializedFlag; }
            private set { itsInitializedFlag = value; }
        }

        public bool ItsHasCaptureDevicesFlag => captureHandler.HasCaptureDevices();

        #endregion

        #region Constructors

        [ImportingConstructor]
        public PacketScannerService(IEventAggregator eventAggregator, ICaptureHandler captureHandler, IWiFiCollectionsService wiFiCollections, PacketMetaDataProcessor packetMetaDataProcessor, IAppSettingsAccessor appSettingsAccessor)
        {
            this.eventAggregator = eventAggregator;
            this.captureHandler = captureHandler;
            this.appSettingsAccessor = appSettingsAccessor;
            maxPacketsInFlight = 160;

            this.wiFiCollections = wiFiCollections;
            this.packetMetaDataProcessor = packetMetaDataProcessor;
            rawPackets = new BlockingCollection<PacketMetaData>();
            currentChannelsScanning = new HashSet<Channel>();

            // The drain task runs from construction; until a packet is queued it blocks in Take
            // without using CPU.
            StartPacketProcessor();
        }

        #endregion

        private void StartPacketProcessor()
        {
            // Cancelling an earlier source ends any previous drain loop before a new one replaces
            // it; when called from the constructor the field is still null.
            if (cancellationTokenSource != null)
            {
                cancellationTokenSource.Cancel();
                cancellationTokenSource.Dispose();
            }

            cancellationTokenSource = new CancellationTokenSource();
            packetProcessor = Task.Run(
                () => ProcessPacketCollection(cancellationTokenSource.Token),
                cancellationTokenSource.Token);
        }

        /// <summary>
        /// Initializes the Packet Scanner Service.
        /// This will also initialize the capture handler.
        /// </summary>
#pragma warning disable CA1822 // Mark members as static
        public void InitializePacketScanner()
#pragma warning restore CA1822 // Mark members as static
        {        
            // With no capture devices nothing happens: the flag stays false, no callback is
            // registered and no ready event is published.
            if (captureHandler.HasCaptureDevices())
            {
                // AddPacketToProcessorQueue becomes the capture callback, so every captured packet
                // lands in rawPackets for the background loop.
                captureHandler.InitCaptureHandler(new ProcessPacket(AddPacketToProcessorQueue));
                ItsInitializedFlag = true;
                eventAggregator.GetEvent<ScannerServiceReadyEvent>().Publish(ScannerTypes.ScannerService);
            }
        }

        /// <summary>
        /// Stops the Packet Scanner Service.
        /// </summary>
#pragma warning disable CA1822 // Mark members as static
        public void StopPacketScanner()
#pragma warning restore CA1822 // Mark members as static
        {
            ItsInitializedFlag = false;

            StopScanning();
            eventAggregator.GetEvent<ScannerServiceNotReadyEvent>().Publish(ScannerTypes.ScannerService);
            
            // Subscribers to channel changes receive an empty map once scanning has stopped.
            eventAggregator.GetEvent<CaptureChannelChangedEvent>().Publish(new Dictionary<int, Channel>());
        }

        public void StopScanning()
        {
            captureHandler?.StopScanning();
        }

        public void SetDataSourceInfo(DataSourceInfo dataSourceInfo)
        {
            this.dataSourceInfo = dataSourceInfo;
        }

        public void ScanAllChannels()
        {
            var channelDetailsDictCopy = wiFiCollections.ChannelDetailsDict;

            // Adds ChannelDetails entries for unseen capture channels to the collections'
            // dictionary and resets currentChannelsScanning. This happens before the device check
            // below, so it still runs when no devices exist.
            AddNewDetailsToAvailableChannels(captureHandler.CaptureChannels, channelDetailsDictCopy);

            var devices = captureHandler.CaptureDevices;

            if (devices == null || captureHandler.CaptureDevices.Count == 0)
            {
                // To remove annoying NPE on app start up
                Logger.Info("[PacketScannerService] No capture devices available. Skipping channel scan.");
                return;
            }

            var currentChannelsScanningCopy = currentChannelsScanning.ToHashSet();
            // Two or more devices pass 2 for this argument and a single device passes 0; for
            // example, three devices give 2.
            var devicesCount = captureHandler.CaptureDevices.Count > 1 ? 2 : 0;

            var scheduler = new RoundRobinPriorityScheduler(
                captureHandler.CaptureDevices,
                currentChannelsScanningCopy,
                devicesCount,
                2,
                TimeSpan.FromSeconds(1),
                null);

            captureHandler.ScanChannels(dataSourceInfo, scheduler);
        }

        public void ScanEssid(IEssidDetails essid)
        {
            // Channels are ordered by their strongest BSSID, then limited to those also in the
            // current selection, so only selected channels of this ESSID are scanned.
            var channelsBelongingToEssid = GetChannelsOrderedBySignal(essid);

            var availableChannels = DeviceChannelsAvailable(channelsBelongingToEssid);

            var allChannelDetails = captureHandler.CaptureDevices;

            if (allChannelDetails == null || captureHandler.CaptureDevices.Count == 0)
            {
                // To remove annoying NPE on app start up
                Logger.Info("[PacketScannerService] No capture devices available. Skipping ESSID scan.");
                return;
            }

            var devicesCount = captureHandler.CaptureDevices.Count();
            // Same rule as in ScanAllChannels: one device gives 0, and two or more give 2.
            var channelSpacing = devicesCount > 1 ? 2 : 0;

            var scheduler = new RoundRobinPriorityScheduler(
                captureHandler.CaptureDevices,
                availableChannels,
                channelSpacing,
                2,
                TimeSpan.FromSeconds(2),
                null);

            captureHandler.ScanChannels(dataSourceInfo, scheduler);
        }

        internal List<Channel> GetChannelsOrderedBySignal(IEssidDetails essid)
        {
            var BssidList = essid.BSSIDList.Values;
            // The null-conditional key makes the sort key nullable; LINQ's default comparer ranks
            // null lowest, so entries without a value go last in descending order.
            var bssidListSortedBySignal = BssidList.ToList().OrderByDescending((bssidDetails) => bssidDetails?.ItsRssi).ToList();
            // Distinct keeps the first occurrence, so each channel takes the position of its
            // strongest BSSID. For example, BSSIDs on 6 (-40), 11 (-55) and 6 (-70) give [6, 11].
            return bssidListSortedBySignal.Select((bssid) => bssid.ChannelInfo.GetChannel()).Distinct().ToList();
        }

        public void MonitorBssid(IBssidDetails bssid)
        {
            // A null BSSID, missing channel info or a null channel all end up here as null, and
            // the request is only logged.
            var channel = bssid?.ChannelInfo?.GetChannel();

            if (channel == null)
            {
                Logger.Info($"[PacketScannerService] Cannot monitor BSSID {bssid?.ToString()} with no channel; ignoring request.");
                return;
            }

            var currentChannelsScanningCopy = currentChannelsScanning.ToHashSet();
            // The scheduler receives its own new set of the selection, so later replacement of
            // currentChannelsScanning does not change it.
            var scheduler = new BssidMonitorScheduler(wiFiCollections,
                captureHandler.CaptureDevices,
                bssid,
                currentChannelsScanningCopy,
                TimeSpan.FromSeconds(2));
            captureHandler.ScanChannels(dataSourceInfo, scheduler);
        }

        public void MonitorClient(IClientDetails client)
        {
            var channel = client?.GetChannel();

            if (channel == null)
            {
                Logger.Info($"[PacketScannerService] Cannot monitor client {client?.ToString()} with no channel; ignoring request.");
                return;
            }

            var currentChannelsScanningCopy = currentChannelsScanning.ToHashSet();
            // Mirrors MonitorBssid, except that the client supplies its own channel through
            // GetChannel.
            var scheduler = new ClientMonitorScheduler(wiFiCollections,
                captureHandler.CaptureDevices,
                client,
                currentChannelsScanningCopy,
                TimeSpan.FromSeconds(2));
            captureHandler.ScanChannels(dataSourceInfo, scheduler);
        }

        /// <summary>
        /// Filters currentChannelsScanning to include only channels available from channelList dependent on device capabilities
        /// </summary>
        private HashSet<Channel> DeviceChannelsAvailable(List<Channel> channelList)
        {
            // Intersect keeps the selected channels that appear in channelList. For example, a
            // selection of {1, 6, 11} and ESSID channels [6, 36] give {6}, and an empty
            // intersection gives an empty set.
            var result = (currentChannelsScanning.Intersect(channelList)) ?? new List<Channel>();
            return result.Count() == 0 ? new HashSet<Channel>() : result.ToHashSet();
        }

        private void AddNewDetailsToAvailableChannels(IEnumerable<Channel> availableChannels, ConcurrentDictionary<Channel, ChannelDetails> channelDetailsDictCopy)
        {
            if (availableChannels == null)
            {
                return;
            }
            
            var currentChannelsScanningCopy = currentChannelsScanning.ToHashSet();

            foreach (var availableChannel in availableChannels)
            {
                // Channels that already have details are dropped from the working copy, and new
                // ones get fresh details added to the shared dictionary.
                if (channelDetailsDictCopy.ContainsKey(availableChannel))
                {
                    currentChannelsScanningCopy.Remove(availableChannel);
                    continue;
                }

                var newDetails = new ChannelDetails(availableChannel.Band, availableChannel.ChannelNumber, availableChannel.Frequency)
                {
                    ActualPacketRatio = false
                };
                channelDetailsDictCopy[availableChannel] = newDetails;
            }

            currentChannelsScanning = currentChannelsScanningCopy;

            // A stored "currentSelectedChannels" list of channel strings, each converted by
            // Channel.GetChannel, replaces the whole selection.
            var channelsFromSettings = appSettingsAccessor.ReadDefaultSetting<List<string>>("currentSelectedChannels");
            if (channelsFromSettings != null)
            {
                currentChannelsScanning = channelsFromSettings.Select((channelNum) => Channel.GetChannel(channelNum)).ToHashSet();
            }
            else
            {
                // No channels stored yet (a new user): every available channel is scanned, as the channels
                // selection panel shows every supported band selected while the setting holds none.
                currentChannelsScanning = availableChannels.ToHashSet();
            }
        }

        /// <summary>
        /// Directly sets the set of available channels to scan from.
        /// </summary>
        /// <param name="channelList"></param>
        public void UpdateCurrentScanningChannelsList(List<Channel> channelList)
        {
            // The list becomes the new selection as given, and duplicate channels collapse into
            // one entry.
            currentChannelsScanning = channelList.ToHashSet();
        }

        /// <summary>
        /// Clears the data the scanner has fed: it asks the collections, and every other part that
        /// holds collected data, to clear it.
        /// </summary>
        public void ClearAllData()
        {
            eventAggregator.GetEvent<ClearAllDataRequestEvent>().Publish(EventArgs.Empty);
        }

        private void AddPacketToProcessorQueue(PacketMetaData packet)
        {
            // After Dispose has called CompleteAdding, packets are dropped here; calling Add on a
            // completed collection throws InvalidOperationException.
            if (!rawPackets.IsAddingCompleted)
            {
                rawPackets.Add(packet);
            }
        }

        private void ProcessPacketCollection(CancellationToken token)
        {
            try
            {
                while (!rawPackets.IsAddingCompleted && !token.IsCancellationRequested)
                {
                    // Making sure max packets in flight set correctly
                    int maxPacketsSeen = rawPackets.Count;

                    // Example: with the mark at 160 and 200 packets waiting, the mark becomes 200
                    // and the analytics event fires, but only if it has not fired before.
                    if (rawPackets.Count > maxPacketsInFlight)
                    {
                        maxPacketsInFlight = maxPacketsSeen;

                        if (maxPacketsInFlight > 160 && !aboveThreshold)
                        {
                            TrackMaxPacketsInFlight();
                        }
                    }

                    PacketMetaData packet = null;
                    try
                    {
                        // Take blocks until a packet arrives. It throws OperationCanceledException
                        // when the token is cancelled and InvalidOperationException once adding is
                        // completed and the queue is empty; both end the loop.
                        packet = rawPackets.Take(token);                        
                    }
                    catch (InvalidOperationException)
                    {
                        return;
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }

                    if (packet == null)
                    {
                        continue;
                    }

                    // The first packet seeds the chunk tracking, so no completion event is raised
                    // for it.
                    if (previousChunkInfo == null)
                    {
                        previousChunkInfo = packet.ChannelScanInfo;
                    }

                    // Packets arriving on channels 1, 1, 6 publish completion for channel 1 when
                    // the first channel 6 packet is taken. The last channel's chunk is only
                    // reported once a packet on another channel follows.
                    if (!previousChunkInfo.GetChannel().Equals(packet.ChannelScanInfo.GetChannel()))
                    {
                        eventAggregator.GetEvent<ChannelScanCompletedEvent>().Publish(previousChunkInfo);
                        previousChunkInfo = packet.ChannelScanInfo;
                    }

                    // Processing failures are logged per packet so one bad packet cannot stop the
                    // loop, and the packet is still published as a live capture event afterwards.
                    try
                    {
                        packetMetaDataProcessor.ProcessPacket(packet);
                    }
                    catch (ArgumentException ex)
                    {
                        Logger.LogError("PacketScannerService.ProcessPacketCollection ProcessPacket failure: " + ex, ex);
                    }
                    catch (IndexOutOfRangeException ex)
                    {
                        Logger.LogError("PacketScannerService.ProcessPacketCollection ProcessPacket failure: " + ex, ex);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError("PacketScannerService.ProcessPacketCollection unexpected error: " + ex);
                    }
                    
                    eventAggregator.GetEvent<LivePacketCaptureEvent>().Publish(packet);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("PacketScannerService.ProcessPacketCollection fatal error: " + ex);
            }

            Logger.Info("Stopped processing packets.");
        }

        public void Dispose()
        {
            // Completing adding first stops the callback from queuing more packets. Cancelling
            // then wakes a Take that is blocked.
            rawPackets?.CompleteAdding();

            cancellationTokenSource?.Cancel();

            try
            {
                // Waits at most 82 ms. A timeout only returns false, while faults from the task
                // arrive wrapped in AggregateException and are logged one by one.
                packetProcessor?.Wait(82);
            }
            catch (AggregateException e)
            {
                foreach (Exception exception in e.InnerExceptions)
                {
                    Logger.LogError("PacketScannerService.Dispose error: " + exception);
                }
            }

            captureHandler?.StopScanning();

            Logger.Info(">> Max packets to process: " + maxPacketsInFlight);
        }

        // LogUnilytics
        private void TrackMaxPacketsInFlight()
        {
            // Without an imported logger nothing is sent, but aboveThreshold is still set below,
            // so the attempt happens only once either way.
            if (unilyticsLogger == null)
            {
            }
            else
            {
                var client = unilyticsLogger.Value;
                var eventName = "app_performance";
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // The only parameter is the new high-water mark of the queue length, sent as a
                // string under the "app_performance" event.
                parameters.Add("max_packets_in_queue", Convert.ToString(maxPacketsInFlight));
                client.TrackGAEvent(eventName, parameters, null);
            }
            aboveThreshold = true;
        }
    }
}
