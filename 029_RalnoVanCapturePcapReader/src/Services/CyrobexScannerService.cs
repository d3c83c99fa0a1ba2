using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Capture.Backend.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.Capture.PcapReader.Services
{
    /// <summary>
    /// Scanner service for Cyrobex capture devices
    /// Publishes adapter list and handles scanning/monitoring operations
    /// </summary>
    [Export(typeof(IScannerService))]
    [Export(typeof(CyrobexScannerService))]
    public class CyrobexScannerService : IScannerService, IDisposable
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IAdapterRankProviderService _adapterRankProviderService;
        private readonly CyrobexCaptureDiscoveryService _discoveryService;

        private readonly IWiFiCollections _wiFiCollections;
        private readonly object _deviceLock = new object();
        private ICaptureDevice _currentDevice;
        private IDisposable _discoverySubscription;
        private IDisposable _packetSubscription;
        private DataSourceInfo _dataSourceInfo;
        private bool _isScanning;
        private CancellationTokenSource _scanCancellation;

        // Packet processor for parsing and storing beacon data
        private PacketMetaDataProcessor _packetProcessor;

        // ========== Adaptive Channel Scanning Fields ==========

        // Tiered channel lists (built when scanning starts)
        private static readonly uint[] HIGH_PRIORITY_24GHZ = { 1, 6, 11 };
        private static readonly uint[] HIGH_PRIORITY_5GHZ = { 36, 44, 149, 157, 161 };
        private List<Channel> _highPriorityChannels;
        private List<Channel> _mediumPriorityChannels; // Remaining 2.4GHz and 5GHz
        private List<Channel> _lowPriorityChannels;    // 6GHz

        // Adaptive channel tracking (expire channels with no recent networks)
        private readonly Dictionary<Channel, DateTime> _adaptiveChannels = new Dictionary<Channel, DateTime>();
        private readonly object _adaptiveChannelsLock = new object();
        private static readonly TimeSpan ADAPTIVE_CHANNEL_EXPIRY = TimeSpan.FromMinutes(5);

        // Current scan channel for accurate utilization tracking
        // Packets arrive asynchronously and may be processed AFTER we've moved
        // to the next channel. Track the channel WE are on, not device.CurrentChannel.
        private volatile Channel _currentScanChannel;

        #region Constructor

        /// <summary>
        /// Constructor for MEF dependency injection
        /// </summary>
        [ImportingConstructor]
        public CyrobexScannerService(
            IEventAggregator eventAggregator,
            IAdapterRankProviderService adapterRankProviderService,
            IWiFiCollections wiFiCollections)
        {
            _eventAggregator = eventAggregator;
            _adapterRankProviderService = adapterRankProviderService;
            _wiFiCollections = wiFiCollections;

            // Initialize discovery service for SCAN MODE devices (beacons only)
            _discoveryService = new CyrobexCaptureDiscoveryService(
                eventAggregator,
                adapterRankProviderService,
                true);

            // Initialize packet processor for parsing beacon packets
            _packetProcessor = new PacketMetaDataProcessor(eventAggregator, wiFiCollections);

            UnilyticsLogger.Log("CyrobexScannerService initialized - will start discovery in background");

            // Start device discovery in background
            Task.Factory.StartNew(() =>
            {
                try
                {
                    UnilyticsLogger.Log("CyrobexScannerService: Starting device discovery in SCAN mode (beacons only)");
                    // Subscribing on a background task lets the constructor return without waiting
                    // for discovery to start.
                    _discoverySubscription = _discoveryService.ItsDeviceDetectedEvent.Subscribe(
                        OnDeviceDetected,
                        OnDiscoveryError);
                    UnilyticsLogger.Log("CyrobexScannerService: Device discovery started successfully");
                }
                catch (Exception ex)
                {
                    UnilyticsLogger.LogError($"CyrobexScannerService: Failed to start device discovery: {ex.Message}");
                }
            });
        }

        #endregion

        #region IScannerService Implementation

        /// <summary>
        /// Whether scanner is initialized and ready
        /// </summary>
        public bool ItsInitializedFlag
        {
            get
            {
                lock (_deviceLock)
                {
                    // This only reports that a device is held. It does not say whether the channel
                    // loop is running.
                    return _currentDevice != null;
                }
            }
        }

        /// <summary>
        /// Scanner type
        /// </summary>
        public ScannerTypes ItsScannerType => ScannerTypes.Scan;

        #endregion

        #region Device Discovery Event Handlers

        /// <summary>
        /// Called when an Cyrobex device is detected
        /// </summary>
        private void OnDeviceDetected(ICaptureDevice device)
        {
            try
            {
                lock (_deviceLock)
                {
                    var oscDevice = device as CyrobexCaptureDevice;
                    if (oscDevice == null)
                    {
                        UnilyticsLogger.LogWarning("CyrobexScannerService: Device is not an CyrobexCaptureDevice, ignoring");
                        return;
                    }

                    // Deterministic assignment: Free tier waits for device #1, Paid waits for device #2
                    var tier = SubscriptionCheckService.GetCurrentTier();
                    // DeviceNumber is compared as a zero-based index. Free tier accepts only
                    // device 0 and Paid or any higher tier accepts only device 1. Every other
                    // device is ignored. The tier is read on each detection, so the accepted
                    // device follows the tier in force at that moment.
                    int expectedDeviceNumber = tier >= SubscriptionTier.Paid ? 1 : 0;
                    string tierLog = tier >= SubscriptionTier.Paid ? "Paid tier - supplemental scanner (device #2)" : "Free tier - supplemental scanner (device #1)";

                    if (oscDevice.DeviceNumber != expectedDeviceNumber)
                    {
                        UnilyticsLogger.Log($"CyrobexScannerService: Device #{oscDevice.DeviceNumber} detected but waiting for device #{expectedDeviceNumber}, ignoring");
                        return;
                    }

                    // Only connect to first detected device
                    if (_currentDevice != null)
                    {
                        // Only one device is held at a time. Later matching devices are ignored
                        // until a disconnection clears _currentDevice.
                        UnilyticsLogger.Log($"CyrobexScannerService: Device #{oscDevice.DeviceNumber} detected but already connected to {_currentDevice.ItsAdapterInfo.ItsAdapterName}, ignoring");
                        return;
                    }

                    // This must be assigned before SubscribeToPacketStream and ScanAllChannels
                    // run, because both return early while _currentDevice is null. They take
                    // _deviceLock again while this thread holds it, which works because Monitor
                    // locks are reentrant.
                    _currentDevice = device;

                    // Subscribe to device disconnection
                    device.Disconnected += OnDeviceDisconnected;

                    // The following steps run in order. The packet stream is subscribed before
                    // hopping starts so beacons from the first channel are processed. The adapter
                    // list is published only after the device is assigned, so it has one entry.
                    UnilyticsLogger.Log($"CyrobexScannerService: SCAN MODE device connected: {device.ItsAdapterInfo.ItsAdapterName} ({tierLog} - beacons only, works alongside NativeWiFi)");

                    // Start processing beacon packets from the device
                    SubscribeToPacketStream();

                    // Publish updated adapter list
                    PublishAdapterList();

                    // Publish scanner ready event
                    _eventAggregator.GetEvent<ScannerServiceReadyEvent>()
                        .Publish(ScannerTypes.Scan);

                    // Start channel hopping
                    ScanAllChannels();
                }
            }
            catch (Exception ex)
            {
                UnilyticsLogger.LogError($"CyrobexScannerService: Error handling device detection: {ex.Message}");
            }
        }

        /// <summary>
        /// Called when device is disconnected
        /// </summary>
        private void OnDeviceDisconnected(ICaptureDevice device)
        {
            try
            {
                lock (_deviceLock)
                {
                    if (_currentDevice == device)
                    {
                        UnilyticsLogger.Log($"CyrobexScannerService: SCAN MODE device disconnected: {device.ItsAdapterInfo.ItsAdapterName}");

                        // StopScanning has to run before _currentDevice is cleared. It only calls
                        // StopMonitoring while a device is still held.
                        StopScanning();

                        _currentDevice = null;

                        // Publish updated adapter list (empty)
                        PublishAdapterList();

                        // Publish scanner not ready event
                        _eventAggregator.GetEvent<ScannerServiceNotReadyEvent>()
                            .Publish(ScannerTypes.Scan);
                    }
                }
            }
            catch (Exception ex)
            {
                UnilyticsLogger.LogError($"CyrobexScannerService: Error handling device disconnection: {ex.Message}");
            }
        }

        /// <summary>
        /// Publish the current adapter list
        /// </summary>
        private void PublishAdapterList()
        {
            var adapterList = new List<BaseAdapterInfo>();

            lock (_deviceLock)
            {
                if (_currentDevice != null)
                {
                    adapterList.Add(_currentDevice.ItsAdapterInfo);
                }
            }

            UnilyticsLogger.Log($"CyrobexScannerService: Publishing adapter list - Count={adapterList.Count}, Type=Scanner");

            // The list is published even when empty, which is how listeners learn that no scan
            // adapter is present. When called from the detection or disconnection handlers,
            // _deviceLock is still held while subscribers run.
            _eventAggregator.GetEvent<AdapterInfoListUpdatedEvent>()
                .Publish(new AdapterListUpdatedEventArgs(ScannerTypes.Scan, adapterList));

            if (adapterList.Count > 0)
            {
                UnilyticsLogger.Log($"CyrobexScannerService: Published Cyrobex SCAN MODE adapter: {adapterList[0].ItsAdapterName}");
            }
            else
            {
                UnilyticsLogger.Log("CyrobexScannerService: Published empty adapter list (device disconnected)");
            }
        }

        /// <summary>
        /// Handle discovery errors
        /// </summary>
        private void OnDiscoveryError(Exception ex)
        {
            UnilyticsLogger.LogError($"CyrobexScannerService: Error in device discovery: {ex.Message}");
        }

        #endregion

        #region Data Source Info

        /// <summary>
        /// Set data source info for packet processing
        /// </summary>
        public void SetDataSourceInfo(DataSourceInfo dataSourceInfo)
        {
            // This field is read by the scan loop at the end of each sweep, so a value set later
            // takes effect from the next sweep.
            _dataSourceInfo = dataSourceInfo;
            UnilyticsLogger.Log("CyrobexScannerService: Data source info set");
        }

        #endregion

        #region ISessionScannerService Implementation

        /// <summary>
        /// Tier rotation - determines which tier to scan on this iteration
        /// </summary>
        private int GetTierForScanIndex(int scanIndex)
        {
            // Rotation within 10 cycles:
            // Adaptive (falls back to high-priority): 50% (even positions)
            // High-priority: 20% (positions 1, 5)
            // Medium-priority: 10% (position 3)
            // Low-priority: 20% (positions 7, 9)
            int cyclePos = scanIndex % 10;
            // Example: scanIndex 13 gives position 3, the medium tier. Positions 0, 2, 4, 6 and 8
            // give tier 0, positions 1 and 5 give tier 1, and positions 7 and 9 give tier 3.
            if (cyclePos % 2 == 0) return 0;                                // Adaptive every other cycle
            if (cyclePos == 1 || cyclePos == 5) return 1;                    // High at positions 1,5
            if (cyclePos == 3) return 2;                                     // Medium at position 3
            return 3;                                                        // Low at remaining
        }

        /// <summary>
        /// Get channels for a specific tier
        /// </summary>
        /// <param name="tier">0=Adaptive, 1=High, 2=Medium, 3=Low</param>
        private List<Channel> GetChannelsForTier(int tier)
        {
            switch (tier)
            {
                case 0: // Adaptive
                    var adaptive = GetAdaptiveChannels();
                    // When no channel has been marked within the expiry window, the adaptive slot
                    // scans the high-priority list. That means half the cycles fall back to the
                    // high tier.
                    return adaptive.Count > 0 ? adaptive : _highPriorityChannels;
                case 1: // High
                    return _highPriorityChannels;
                case 2: // Medium
                    return _mediumPriorityChannels;
                case 3: // Low
                    return _lowPriorityChannels;
                default:
                    return _highPriorityChannels;
            }
        }

        /// <summary>
        /// Update per-channel utilization from the peak value reported for each channel
        /// across all BSSIDs. 6GHz channels are tracked separately.
        /// </summary>
        private void UpdateChannelUtilizations()
        {
            // These are indexed by channel number, and any number of 1000 or more is skipped. The
            // 2.4 and 5 GHz channels share one array because their numbers do not overlap. The 6
            // GHz numbering reuses low numbers, so it keeps separate arrays.
            var combinedAirtime = new double[1000];
            var specAnalyzerBssidCount = new bool[1000];
            var peakCsiRssi = new double[1000];
            var hasPeakCsiRssi = new bool[1000];

            // Collect peak value per channel
            foreach (var kvp in _wiFiCollections.ItsBssidDetailsCollection)
            {
                var bssidDetails = kvp.Value.ItsChannelDetails;
                if (bssidDetails == null) continue;

                // This is called on every BSSID's channel details before its combined value is
                // read below.
                bssidDetails.UpdateUtilization();
                uint cfn = bssidDetails.ItsChannelNumber;
                double csiRssi = bssidDetails.ItsCombinedRSSIValue;

                if (bssidDetails.ItsChannelBand != ChannelBand.Band6GHz)
                {
                    if (cfn < combinedAirtime.Length)
                    {
                        // Each array keeps the largest value per channel, starting from 0. The
                        // flag array tells "seen" apart from "never seen", so a channel whose
                        // values never exceed 0 is still assigned.
                        if (csiRssi > combinedAirtime[cfn])
                        {
                            combinedAirtime[cfn] = csiRssi;
                        }
                        specAnalyzerBssidCount[cfn] = true;
                    }
                }
                else
                {
                    if (cfn >= peakCsiRssi.Length) continue;

                    if (csiRssi > peakCsiRssi[cfn])
                    {
                        peakCsiRssi[cfn] = csiRssi;
                    }
                    hasPeakCsiRssi[cfn] = true;
                }
            }

            // Assign peak values to the channels that had data
            foreach (var kvp in _wiFiCollections.ItsChannelDetailsCollection)
            {
                var channel = kvp.Key;
                var channelDetails = kvp.Value;
                uint channelNumber = channel.ItsChannelNumber;

                if (channel.ItsChannelBand != ChannelBand.Band6GHz)
                {
                    // A channel with no BSSID on it during this pass is not touched, so it keeps
                    // its previous airtime value.
                    if (channelNumber < combinedAirtime.Length && specAnalyzerBssidCount[channelNumber])
                    {
                        channelDetails.ItsPrimaryChannelAirTime = combinedAirtime[channelNumber];
                        channelDetails.ToggleSpecAnalyzerBssidCountBoth(true);
                        channelDetails.ItsBssidSpecAnalyzerBssidCount = true;
                    }
                }
                else if (channelNumber < peakCsiRssi.Length && hasPeakCsiRssi[channelNumber])
                {
                    channelDetails.ItsPrimaryChannelAirTime = peakCsiRssi[channelNumber];
                    channelDetails.ToggleSpecAnalyzerBssidCountBoth(true);
                    channelDetails.ItsBssidSpecAnalyzerBssidCount = true;
                }
            }
        }

        /// <summary>
        /// Finalize RSSI for all BSSIDs at the end of a scan cycle.
        /// </summary>
        private void FinalizeAllBssidRssi(DateTime scanTime, TimeSpan scanTimeSpan)
        {
            foreach (var kvp in _wiFiCollections.ItsBssidDetailsCollection)
            {
                try
                {
                    // Each BSSID is finalized separately, so one that throws does not stop the
                    // rest from being finalized.
                    kvp.Value.FinalizeRssiFromEma(scanTime, scanTimeSpan);
                }
                catch (Exception ex)
                {
                    UnilyticsLogger.LogWarning(
                        $"CyrobexScannerService: Error finalizing RSSI for BSSID {kvp.Key}: {ex.Message}");
                }
            }
        }

        /// <summary>
        /// Set up subscription to device packet stream for beacon parsing
        /// </summary>
        private void SubscribeToPacketStream()
        {
            // Dispose previous subscription
            _packetSubscription?.Dispose();

            // The previous subscription is disposed first, so a reconnect never leaves two
            // handlers on the stream. This method reads _currentDevice without locking, and its
            // only shown caller holds _deviceLock.
            if (_currentDevice == null)
                return;

            // Subscribe to device packets and process beacons
            UnilyticsLogger.Log("CyrobexScannerService: Subscribing to packet stream (beacons only)");

            _packetSubscription = _currentDevice.ItsPacketReceivedEvent.Subscribe(packet =>
            {
                try
                {
                    // Process beacon packet through packet processor
                    _packetProcessor?.ProcessPacketMetaData(packet);

                    // Use the channel currently being scanned, not device.CurrentChannel
                    var channel = _currentScanChannel;
                    if (channel != null)
                    {
                        // Every processed packet refreshes the channel's timestamp. This is what
                        // feeds the adaptive tier.
                        MarkChannelActive(channel);
                    }
                }
                catch (Exception ex)
                {
                    UnilyticsLogger.LogError($"CyrobexScannerService: Error processing packet - {ex.Message}");
                }
            }, error =>
            {
                UnilyticsLogger.LogError($"CyrobexScannerService: Packet stream error - {error.Message}");
            });
        }

        /// <summary>
        /// Initialize tiered channel lists from supported channels.
        /// Called when scanning starts to build high/medium/low priority groupings.
        /// </summary>
        private void InitializeTieredChannelLists(IEnumerable<Channel> supportedChannels)
        {
            var channelList = supportedChannels.ToList();

            // HIGH PRIORITY: 2.4GHz channels 1, 6, 11 and the busiest 5GHz channels
            _highPriorityChannels = channelList
                .Where(c => (c.ItsChannelBand == ChannelBand.Band2GHz && HIGH_PRIORITY_24GHZ.Contains(c.ItsChannelNumber)) ||
                           (c.ItsChannelBand == ChannelBand.Band5GHz && HIGH_PRIORITY_5GHZ.Contains(c.ItsChannelNumber)))
                .OrderBy(c => c.ItsFrequencyMHz)
                .ToList();

            // MEDIUM PRIORITY: All remaining 2.4GHz and 5GHz channels
            _mediumPriorityChannels = channelList
                .Where(c => (c.ItsChannelBand == ChannelBand.Band2GHz || c.ItsChannelBand == ChannelBand.Band5GHz) &&
                           !_highPriorityChannels.Contains(c))
                .OrderBy(c => c.ItsFrequencyMHz)
                .ToList();

            // LOW PRIORITY: All 6GHz channels
            _lowPriorityChannels = channelList
                .Where(c => c.ItsChannelBand == ChannelBand.Band6GHz)
                .OrderBy(c => c.ItsFrequencyMHz)
                .ToList();

            lock (_adaptiveChannelsLock)
            {
                // The adaptive set is cleared on every scan start, so marks made against a
                // previous channel list do not carry over.
                _adaptiveChannels.Clear();
            }

            UnilyticsLogger.Log($"CyrobexScannerService: Tiered channels initialized - High: {_highPriorityChannels?.Count ?? 0}, " +
                $"Medium: {_mediumPriorityChannels?.Count ?? 0}, Low: {_lowPriorityChannels?.Count ?? 0}");
        }

        /// <summary>
        /// Get adaptive channels (recently active, not yet expired)
        /// </summary>
        private List<Channel> GetAdaptiveChannels()
        {
            var now = DateTime.Now;

            lock (_adaptiveChannelsLock)
            {
                // Remove expired channels
                var expired = _adaptiveChannels
                    .Where(kvp => now - kvp.Value > ADAPTIVE_CHANNEL_EXPIRY)
                    .Select(kvp => kvp.Key)
                    .ToList();

                foreach (var channel in expired)
                {
                    _adaptiveChannels.Remove(channel);
                }

                return _adaptiveChannels.Keys
                    .OrderBy(c => c.ItsFrequencyMHz)
                    .ToList();
            }
        }

        /// <summary>
        /// Mark a channel as active (has networks recently seen)
        /// </summary>
        private void MarkChannelActive(Channel channel)
        {
            lock (_adaptiveChannelsLock)
            {
                _adaptiveChannels[channel] = DateTime.Now;
            }
        }

        /// <summary>
        /// Scan all SUPPORTED channels.
        /// Channel hopping uses round-robin tiered priority rotation.
        /// </summary>
        public void ScanAllChannels()
        {
            lock (_deviceLock)
            {
                if (_currentDevice == null)
                {
                    UnilyticsLogger.LogWarning("CyrobexScannerService.ScanAllChannels: No device connected");
                    return;
                }

                // A repeated call restarts the scan. StopScanning cancels the old loop and stops
                // monitoring, and Start is called again below.
                if (_isScanning)
                {
                    UnilyticsLogger.Log("CyrobexScannerService.ScanAllChannels: Already scanning, stopping first");
                    StopScanning();
                }

                try
                {
                    _isScanning = true;
                    // A fresh token source is created for each start. The old loop keeps its own
                    // cancelled token and exits on its next check.
                    _scanCancellation = new CancellationTokenSource();

                    // Device already in SCAN MODE (beacons only) via BPF filter.
                    UnilyticsLogger.Log("CyrobexScannerService.ScanAllChannels: Starting SCAN MODE (beacons only via BPF)");
                    _currentDevice.Start();

                    // SCAN MODE: load all supported channels for rotation
                    var availableChannels = _currentDevice.ItsWiFiChannels.ToList();

                    if (availableChannels.Count == 0)
                    {
                        UnilyticsLogger.LogWarning("CyrobexScannerService.ScanAllChannels: No supported channels found");
                        return;
                    }

                    // Initialize tiered lists for priority-based rotation
                    InitializeTieredChannelLists(availableChannels);

                    // The 200 ms written in this log must be kept in step with the Task.Delay
                    // dwell below.
                    UnilyticsLogger.Log($"CyrobexScannerService.ScanAllChannels: Tiered channel hopping - {availableChannels.Count} total channels, {200}ms dwell");
                    var token = _scanCancellation.Token;

                    // The loop runs outside _deviceLock. It stops when the token is cancelled or
                    // when _isScanning is cleared, whichever it sees first.
                    Task.Run(async () =>
                    {
                        int scanIndex = 0;

                        while (!token.IsCancellationRequested && _isScanning)
                        {
                            // Tiered rotation: 10-cycle pattern
                            int tier = GetTierForScanIndex(scanIndex);
                            var tierChannels = GetChannelsForTier(tier);
                            // An empty tier moves straight to the next rotation position. No
                            // dwell, finalization or completion event happens for it.
                            if (tierChannels == null || tierChannels.Count == 0)
                            {
                                scanIndex++;
                                continue;
                            }

                            DateTime cycleStartTime = DateTime.Now;
                            // The loop works on the list reference taken here. If the tier fields
                            // are replaced during a sweep, that sweep still finishes on the old
                            // list.
                            var channelIterator = tierChannels.GetEnumerator();

                            while (channelIterator.MoveNext())
                            {
                                var channel = channelIterator.Current;

                                if (token.IsCancellationRequested || !_isScanning)
                                    break;

                                // The scan channel is set before hopping, so packets seen after
                                // the hop are attributed to the new channel. It is never cleared
                                // when scanning stops, so late packets still mark the last
                                // channel.
                                _currentScanChannel = channel;
                                _currentDevice.PrimeTimer(channel);

                                try
                                {
                                    // Each channel gets a 200 ms dwell. Example: eight
                                    // high-priority channels take about 1.6 s per sweep, plus hop
                                    // time. Cancelling the token ends the delay with
                                    // OperationCanceledException, which exits the sweep.
                                    await Task.Delay(TimeSpan.FromMilliseconds(200), token);
                                }
                                catch (OperationCanceledException)
                                {
                                    break;
                                }
                            }

                            // The enumerator is disposed by hand because the loop does not use
                            // foreach.
                            channelIterator.Dispose();

                            // A cancelled or stopped sweep is not finalized or reported, so a
                            // partial sweep never publishes a completion.
                            if (token.IsCancellationRequested || !_isScanning)
                                break;

                            // Finalize RSSI for all BSSIDs with active data this cycle
                            var cycleElapsed = DateTime.Now - cycleStartTime;
                            FinalizeAllBssidRssi(cycleStartTime, cycleElapsed);

                            // Update per-channel utilization from combined values across all BSSIDs
                            UpdateChannelUtilizations();

                            // Publish ChannelSetScanCompletedEvent for upper-level processing
                            if (_dataSourceInfo != null)
                            {
                                _eventAggregator.GetEvent<ChannelSetScanCompletedEvent>()
                                    .Publish(new ChannelSetScanCompletedEventArgs(
                                        DateTime.Now,
                                        ScannerTypes.Scan,
                                        _dataSourceInfo,
                                        true));
                            }

                            scanIndex++;
                        }
                    }, token);
                }
                catch (Exception ex)
                {
                    UnilyticsLogger.LogError($"CyrobexScannerService.ScanAllChannels: Error - {ex.Message}");
                    _isScanning = false;
                }
            }
        }

        /// <summary>
        /// Stop scanning (stop monitoring)
        /// </summary>
        public void StopScanning()
        {
            UnilyticsLogger.Log("CyrobexScannerService.StopScanning: Called");
            // The flag is cleared before cancelling, so the loop stops on either check. This
            // method can be called while _deviceLock is already held, because the lock is
            // reentrant.
            _isScanning = false;

            // Cancel the channel hopping task
            _scanCancellation?.Cancel();

            lock (_deviceLock)
            {
                if (_currentDevice != null)
                {
                    try
                    {
                        _currentDevice.StopMonitoring();
                        UnilyticsLogger.Log("CyrobexScannerService.StopScanning: Stopped monitoring");
                    }
                    catch (Exception ex)
                    {
                        UnilyticsLogger.LogError($"CyrobexScannerService.StopScanning: Error - {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Not supported - use WlanPi for ESSID scanning
        /// </summary>
        public bool ScanEssid(IEssidDetails essid)
        {
            // Cyrobex doesn't support ESSID-specific scanning
            return false;
        }

        /// <summary>
        /// Not supported - use WlanPi for BSSID monitoring
        /// </summary>
        public bool MonitorBssid(IBssidDetails bssid)
        {
            return false;
        }

        /// <summary>
        /// Not supported - use WlanPi for client monitoring
        /// </summary>
        public bool MonitorClient(IClientDetails client)
        {
            return false;
        }

        /// <summary>
        /// Connect to WlanPi - not applicable for Cyrobex
        /// </summary>
        public void ConnectToWlanPi(string host)
        {
            // Not applicable for Cyrobex - this is a no-op required for interface compliance
        }

        /// <summary>
        /// Read from file - not supported for Cyrobex
        /// </summary>
        public void ReadFile(string fileName)
        {
            // Cyrobex uses live capture, not file reading
            // This method is required by interface but not applicable
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Dispose resources
        /// </summary>
        public void Dispose()
        {
            // Dispose discovery subscription
            _discoverySubscription?.Dispose();

            // Dispose packet subscription
            _packetSubscription?.Dispose();

            // Dispose discovery service
            _discoveryService?.Dispose();

            // Cancel scanning
            _scanCancellation?.Cancel();
            // Cancel runs before Dispose so the loop observes cancellation rather than a disposed
            // token source. The subscriptions are released first so no callbacks arrive while the
            // device is disconnected.
            _scanCancellation?.Dispose();

            // Disconnect device
            lock (_deviceLock)
            {
                if (_currentDevice != null)
                {
                    try
                    {
                        _currentDevice.Disconnect();
                    }
                    catch (Exception ex)
                    {
                        UnilyticsLogger.LogError($"CyrobexScannerService: Error disconnecting device: {ex.Message}");
                    }
                    // The reference is cleared even when Disconnect throws, so the instance never
                    // keeps reporting itself as initialized after Dispose.
                    _currentDevice = null;
                }
            }

            UnilyticsLogger.Log("CyrobexScannerService disposed");
        }

        #endregion
    }
}
