/*
 * Holds at most one capture device, chosen from those a discovery service reports, and feeds its
 * captured packets to a caller-supplied packet processor while hopping through requested channels.
 * Discovery callbacks set or clear _currentDevice under _deviceLock. Each change is announced
 * through AdapterInfoListUpdatedEvent with the monitor-mode scanner type. SetPacketProcessor may
 * run before or after a device appears, but packets flow only once ScanChannels starts a
 * background hop loop, which subscribes to the device stream per channel and tags each packet with
 * that hop's ChannelScanInfo. A generation counter lets StopScanning or a newer ScanChannels call
 * end a running loop, and failures during a hop drop the device.
 */
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Capture.Backend.Models;
using RalnoVan.Capture.PcapReader.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.UnilyticsLogger;
using RalnoVan.UnilyticsLogger.Models.Event;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Extensions;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.WiFiScanners;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using ScanningState = RalnoVan.WiFi.Core.Enums.ScanningState;
using ScannerTypes = RalnoVan.WiFi.Core.Enums.ScannerTypes;

namespace RalnoVan.Capture.PcapReader.Services
{
    /// <summary>
    /// Capture manager for WLAN Pi Go Cyrobex devices
    /// Handles device discovery, initialization, and packet capture
    /// </summary>
    [Export(typeof(ICaptureHandler))]
    [Export(typeof(CyrobexCaptureManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CyrobexCaptureManager : ICaptureHandler, IDisposable
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IAdapterRankProviderService _adapterRankProviderService;
        private readonly CyrobexCaptureDiscoveryService _discoveryService;
        /// <summary>
        /// Guards _currentDevice and, in the scan paths, _packetSubscription and _scanGeneration.
        /// C# locks are reentrant, so PublishAdapterList and HandleDeviceFailure can be called
        /// while it is already held without deadlocking.
        /// </summary>
        private readonly object _deviceLock = new object();
        /// <summary>
        /// The one accepted device; null means none is held, and every property and scan path
        /// checks for that first.
        /// </summary>
        private ICaptureDevice? _currentDevice = null;
        private IDisposable? _discoverySubscription = null;
        /// <summary>
        /// Subscription to the current hop's packet stream. Each hop replaces it, and StopScanning,
        /// HandleDeviceFailure and Dispose dispose it.
        /// </summary>
        private IDisposable? _packetSubscription = null;
        /// <summary>
        /// Receives every tagged packet. It is invoked with ?., so packets that arrive before it is
        /// set are dropped.
        /// </summary>
        private ProcessPacket? _packetProcessor = null;
        /// <summary>
        /// Each ScanChannels start and each StopScanning raises it. A hop loop keeps the value it
        /// started with and exits at its next hop once they differ. Example: loop A captures 3,
        /// StopScanning raises it to 4, and A returns before its next channel.
        /// </summary>
        private int _scanGeneration = 0;

        #region ICaptureHandler Properties

        /// <summary>
        /// True exactly while a device is held. It is read under the lock, so it matches the last
        /// accepted detection, disconnect or failure.
        /// </summary>
        public bool ItsInitializedFlag
        {
            get
            {
                lock (_deviceLock)
                {
                    return _currentDevice != null;
                }
            }
        }

        /// <summary>
        /// Each call returns a new list with at most one entry. An CyrobexAdapterInfo is copied into
        /// a new MonitorAdapterInfo with the same ID and name. Any other adapter type gives an
        /// empty list.
        /// </summary>
        public List<MonitorAdapterInfo> ItsAdapterList
        {
            get
            {
                var result = new List<MonitorAdapterInfo>();
                lock (_deviceLock)
                {
                    if (_currentDevice != null && _currentDevice.AdapterInfo != null)
                    {
                        if (_currentDevice.AdapterInfo is CyrobexAdapterInfo cyrobexInfo)
                        {
                            // Create MonitorAdapterInfo for compatibility with existing UI
                            var adapterInfo = new MonitorAdapterInfo(
                                _currentDevice.AdapterInfo.AdapterID,
                                _currentDevice.AdapterInfo.AdapterUserFriendlyName
                            );
                            result.Add(adapterInfo);
                        }
                        else if (_currentDevice.AdapterInfo is MonitorAdapterInfo monitorInfo)
                        {
                            result.Add(monitorInfo);
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the held device's SupportedChannels set when there is one. With no device, or a
        /// null set, a fresh empty set is returned, so callers never receive null.
        /// </summary>
        public HashSet<Channel> ItsSupportedChannels
        {
            get
            {
                lock (_deviceLock)
                {
                    if (_currentDevice != null && _currentDevice.SupportedChannels != null)
                    {
                        return _currentDevice.SupportedChannels;
                    }
                }
                return new HashSet<Channel>();
            }
        }

        #endregion

        #region Constructor

        [ImportingConstructor]
        public CyrobexCaptureManager(IEventAggregator eventAggregator, IAdapterRankProviderService adapterRankProviderService)
        {
            _eventAggregator = eventAggregator;
            _adapterRankProviderService = adapterRankProviderService;
            // The discovery service is built here rather than imported, so this manager disposes
            // it in Dispose.
            _discoveryService = new CyrobexCaptureDiscoveryService(eventAggregator, adapterRankProviderService);

            // Callbacks are wired at construction, so a device can arrive before any packet
            // processor or scan exists; OnDeviceDetected and SetPacketProcessor both handle that
            // order.
            _discoverySubscription = _discoveryService.Subscribe(
                OnDeviceDetected,
                OnDiscoveryError);

            Loggers.Log(UnilyticLogLevel.Information, Software.RalnovanLiveScanner, 
                "CyrobexCaptureManager initialized - listening for WLAN Pi Go devices (single device mode)");
        }

        #endregion

        #region Device Management

        /// <summary>
        /// Accepts a device only if each check passes in turn: the subscription tier is at least
        /// CoconutAir, the device is a CyrobexCaptureDevice, its DeviceIndex is 0, and no device is
        /// held yet. Any rejection only logs and returns, leaving _currentDevice unchanged.
        /// Exceptions are logged and swallowed, so the discovery callback does not throw from here.
        /// </summary>
        private void OnDeviceDetected(ICaptureDevice device)
        {
            try
            {
                lock (_deviceLock)
                {
                    // Check entitlement first - Cyrobex device creation is Coconut Air/Pro minimum
                    var subscriptionTier = System.Windows.Application.Current.GetSubscriptionTier();
                    // The tier is compared by enum order, so any tier ranked below CoconutAir is
                    // ignored.
                    if (subscriptionTier < WiFiAnalytics.Models.SubscriptionTier.CoconutAir)
                    {
                        Loggers.Log(
                            UnilyticLogLevel.Information,
                            Software.RalnovanLiveScanner,
                            "CyrobexCaptureManager: Cyrobex device detected but Free tier active - ignoring (CyrobexScannerService will handle)");
                        return; // Dormant mode - CyrobexScannerService will handle this device
                    }
                    
                    if (device is not CyrobexCaptureDevice cyrobexDevice)
                    {
                        Loggers.Log(
                            UnilyticLogLevel.Warning,
                            Software.RalnovanLiveScanner,
                            "CyrobexCaptureManager: Device is not an CyrobexCaptureDevice, ignoring");
                        return;
                    }

                    // SINGLE DEVICE MODE: Only use first device (device #0) for packets mode
                    if (cyrobexDevice.DeviceIndex > 0)
                    {
                        Loggers.Log(
                            UnilyticLogLevel.Information,
                            Software.RalnovanLiveScanner,
                            $"CyrobexCaptureManager: Device #{cyrobexDevice.DeviceIndex} detected but only accepting first device (device #0) for packets mode, ignoring");
                        return;
                    }

                    // Only accept if we don't already have a device connected (second device)
                    if (_currentDevice != null)
                    {
                        Loggers.Log(
                            UnilyticLogLevel.Information,
                            Software.RalnovanLiveScanner,
                            $"CyrobexCaptureManager: Device #{cyrobexDevice.DeviceIndex} detected but already connected to {_currentDevice.AdapterInfo.AdapterUserFriendlyName}, ignoring");
                        return;
                    }

                    _currentDevice = device;
                    Loggers.Log(
                        UnilyticLogLevel.Information,
                        Software.RalnovanLiveScanner,
                        $"CyrobexCaptureManager: PACKETS MODE device connected: {_currentDevice.AdapterInfo.AdapterUserFriendlyName} (Pro tier - device #0 - all frames, preferred over Realtek)");

                    // Registers for disconnect so OnDeviceDisconnected can clear the field.
                    // HandleDeviceFailure removes this registration before disconnecting the
                    // device itself.
                    _currentDevice.SubscribeForDisconnect(OnDeviceDisconnected);

                    // Covers a processor set before the device arrived. SubscribeToPacketStream
                    // only releases an old subscription; real subscriptions come from ScanChannels
                    // hops.
                    if (_packetProcessor != null)
                    {
                        SubscribeToPacketStream();
                    }

                    // Publish adapter list AFTER device is fully connected and validated
                    PublishAdapterList();
                }
            }
            catch (Exception ex)
            {
                Loggers.Log(
                    UnilyticLogLevel.Error,
                    Software.RalnovanLiveScanner,
                    $"CyrobexCaptureManager: Error handling device detection: {ex.Message}");
            }
        }

        /// <summary>
        /// Clears the device only when the disconnecting device is the held one, compared by
        /// reference. A late notice from a device already replaced or dropped changes nothing.
        /// </summary>
        private void OnDeviceDisconnected(ICaptureDevice device)
        {
            try
            {
                lock (_deviceLock)
                {
                    if (_currentDevice == device)
                    {
                        Loggers.Log(
                            UnilyticLogLevel.Information,
                            Software.RalnovanLiveScanner,
                            $"Cyrobex capture device disconnected: {device.AdapterInfo.AdapterUserFriendlyName}");

                        _currentDevice = null;
                        // With no device held, PublishAdapterList sends no event and only logs.
                        PublishAdapterList();
                    }
                }
            }
            catch (Exception ex)
            {
                Loggers.Log(
                    UnilyticLogLevel.Error,
                    Software.RalnovanLiveScanner,
                    $"Error handling Cyrobex device disconnection: {ex.Message}");
            }
        }

        /// <summary>
        /// Snapshots the held adapter under the lock, then publishes a one-entry list tagged
        /// MonitorMode. With no device the list is empty, and the method only logs without
        /// publishing. It is called both with and without _deviceLock held; the lock is reentrant,
        /// so neither case deadlocks.
        /// </summary>
        private void PublishAdapterList()
        {
            var adapterList = new List<BaseAdapterInfo>();

            lock (_deviceLock)
            {
                if (_currentDevice != null)
                {
                    adapterList.Add(_currentDevice.AdapterInfo);
                }
            }

            Loggers.Log(
                UnilyticLogLevel.Information,
                Software.RalnovanLiveScanner,
                $"CyrobexCaptureManager: Publishing adapter list - Count={adapterList.Count}, Type=MonitorMode");
            
            if (adapterList.Count > 0)
            {
                // The payload is a tuple of scanner type and adapter list.
                _eventAggregator.GetEvent<AdapterInfoListUpdatedEvent>()
                    .Publish((ScannerTypes.MonitorMode, adapterList));

                Loggers.Log(
                    UnilyticLogLevel.Information,
                    Software.RalnovanLiveScanner,
                    $"CyrobexCaptureManager: Published Cyrobex adapter: {adapterList[0].AdapterUserFriendlyName}");
            }
            else
            {
                Loggers.Log(
                    UnilyticLogLevel.Information,
                    Software.RalnovanLiveScanner,
                    "CyrobexCaptureManager: Published empty Cyrobex adapter list (device disconnected, Realtek may activate)");
            }
        }

        /// <summary>
        /// Discovery errors are only logged; the held device and scan state are left unchanged.
        /// </summary>
        private void OnDiscoveryError(Exception ex)
        {
            Loggers.Log(
                UnilyticLogLevel.Error,
                Software.RalnovanLiveScanner,
                $"Error in Cyrobex device discovery: {ex.Message}");
        }

        #endregion

        #region ICaptureHandler Methods

        /// <summary>
        /// Stores the processor outside the lock. If a device is already held, it then calls
        /// SubscribeToPacketStream. Packets reach the processor only after a later ScanChannels
        /// call begins its hop loop.
        /// </summary>
        public void SetPacketProcessor(ProcessPacket packetProcessor)
        {
            _packetProcessor = packetProcessor;
            Loggers.Log(UnilyticLogLevel.Information, Software.RalnovanLiveScanner, "CyrobexCaptureManager: Packet processor set");
            
            // Check if device is already connected (happens when Cyrobex connects during free tier)
            lock (_deviceLock)
            {
                if (_currentDevice != null)
                {
                    SubscribeToPacketStream();
                }
            }
        }

        /// <summary>
        /// Requires a held device; otherwise it logs and returns. It passes the UI selections to
        /// the device. Then, only for a non-empty channelList and a non-null supported set, it
        /// keeps the supported channels whose numbers were requested and starts a background loop
        /// that dwells timeSpan on each. Start errors are logged and the adapter list is
        /// republished.
        /// </summary>
        public void ScanChannels(List<uint> channelList, TimeSpan timeSpan, ScanningState scanningState, DataSourceInfo dataSourceInfo)
        {
            Loggers.Log(UnilyticLogLevel.Information, Software.RalnovanLiveScanner, $"CyrobexCaptureManager.ScanChannels: Called with {(channelList == null ? 0 : channelList.Count)} channels");

            lock (_deviceLock)
            {
                if (_currentDevice == null)
                {
                    Loggers.Log(UnilyticLogLevel.Warning, Software.RalnovanLiveScanner, "CyrobexCaptureManager.ScanChannels: No device connected");
                    return;
                }

                try
                {
                    // Selections reach the device even when channelList is null or empty and no
                    // hop loop starts.
                    _currentDevice.SetUserInterfaceSelections(scanningState, dataSourceInfo);

                    Loggers.Log(UnilyticLogLevel.Information, Software.RalnovanLiveScanner, 
                        $"CyrobexCaptureManager.ScanChannels: Started monitoring on {_currentDevice.AdapterInfo.AdapterUserFriendlyName}");

                    // Filter supported channels if a specific list was provided
                    if (channelList != null && channelList.Count > 0)
                    {
                        if (_currentDevice.SupportedChannels != null)
                        {
                            // Order follows enumeration of the supported set, not of channelList.
                            // Example: supported 1, 6, 11, 36 with request 6, 36, 149 gives hops 6
                            // then 36, and 149 is silently dropped.
                            var filteredChannels = _currentDevice.SupportedChannels
                                .Where(ch => channelList.Contains(ch.ChannelNumber))
                                .ToList();

                            // When nothing matches, no loop starts and no generation is taken, so
                            // a loop already running keeps going.
                            if (filteredChannels.Count == 0)
                            {
                                Loggers.Log(
                                    UnilyticLogLevel.Warning,
                                    Software.RalnovanLiveScanner,
                                    "CyrobexCaptureManager.ScanChannels: No supported channels in requested list");
                                return;
                            }

                            // Taking a new generation makes any earlier loop exit at its next hop,
                            // so only the newest loop drives the device.
                            var scanGeneration = ++_scanGeneration;

                            // Hop to each channel sequentially
                            Task.Run(async () =>
                            {
                                foreach (var channel in filteredChannels)
                                {
                                    // Each hop gets its own ChannelScanInfo holding just this
                                    // channel and the hop start time, so packets are attributed to
                                    // the channel being monitored.
                                    List<uint> supportedChannelsScan = new List<uint>();
                                    supportedChannelsScan.Add(channel.ChannelNumber);

                                    ChannelScanInfo channelScanInfo = new ChannelScanInfo(
                                        supportedChannelsScan,
                                        DateTime.Now,
                                        timeSpan,
                                        scanningState,
                                        dataSourceInfo);

                                    try
                                    {
                                        lock (_deviceLock)
                                        {
                                            // Stops if the device is gone or a newer scan or
                                            // StopScanning has changed the generation. This return
                                            // leaves the whole loop, not just this hop. The check
                                            // and the subscribe below share one lock, so a stopped
                                            // loop cannot resubscribe.
                                            if (_currentDevice == null || scanGeneration != _scanGeneration)
                                            {
                                                return;
                                            }

                                            IObservable<PacketMetaData>? packetStream;
                                            try
                                            {
                                                // Stream access and the channel change are tried
                                                // separately, so each failure is logged with its own
                                                // cause before the device is dropped.
                                                packetStream = _currentDevice.CapturedPacketStream;
                                                if (packetStream == null)
                                                {
                                                    Loggers.Log(
                                                        UnilyticLogLevel.Warning,
                                                        Software.RalnovanLiveScanner,
                                                        "CyrobexCaptureManager.ScanChannels: Packet stream is null, device may need reinitialization");
                                                    // HandleDeviceFailure runs here with _deviceLock
                                                    // held, as it expects. Clearing the device makes
                                                    // later hops and scans stop.
                                                    HandleDeviceFailure();
                                                    return;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                Loggers.Log(UnilyticLogLevel.Warning, Software.RalnovanLiveScanner, 
                                                    $"CyrobexCaptureManager.ScanChannels: Failed to access packet stream (suspend/resume?): {ex.Message}");
                                                HandleDeviceFailure();
                                                return;
                                            }

                                            try
                                            {
                                                _currentDevice.MonitorChannel(channel);
                                            }
                                            catch (Exception ex)
                                            {
                                                Loggers.Log(UnilyticLogLevel.Warning, Software.RalnovanLiveScanner, 
                                                    $"CyrobexCaptureManager.ScanChannels: MonitorChannel failed (suspend/resume?): {ex.Message}");
                                                HandleDeviceFailure();
                                                return;
                                            }

                                            // Dispose any existing packet subscription
                                            if (_packetSubscription != null)
                                            {
                                                // The previous hop's subscription is dropped before
                                                // a new one is made, so one subscription at a time
                                                // feeds the processor.
                                                _packetSubscription.Dispose();
                                            }

                                            // Subscribe to THIS channel's packet stream
                                            _packetSubscription = packetStream.Subscribe(
                                                packet => 
                                                {
                                                    packet.SetChannelScanInfo(channelScanInfo);
                                                    // Forward to screen processor
                                                    _packetProcessor?.Invoke(packet);
                                                },
                                                error => 
                                                {
                                                    Loggers.Log(UnilyticLogLevel.Error, Software.RalnovanLiveScanner, 
                                                        $"CyrobexCaptureManager: Packet stream ERROR - {error.GetType().Name}: {error.Message}");
                                                    Loggers.Log(UnilyticLogLevel.Error, Software.RalnovanLiveScanner, 
                                                        $"CyrobexCaptureManager: Stack trace - {error.StackTrace}");
                                                    PublishAdapterList();
                                                },
                                                () => 
                                                {
                                                    PublishAdapterList();
                                                }
                                            );
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Loggers.Log(
                                            UnilyticLogLevel.Error,
                                            Software.RalnovanLiveScanner,
                                            $"CyrobexCaptureManager.ScanChannels: Unexpected error in channel hop loop: {ex.Message}");

                                        // This catch runs after the lock above was released by the
                                        // exception, so the lock is taken again before the device
                                        // is dropped.
                                        lock (_deviceLock)
                                        {
                                            HandleDeviceFailure();
                                        }
                                        return;
                                    }

                                    // The wait is outside the lock, so other calls are not blocked
                                    // during the dwell. After the last channel the loop ends, and
                                    // its final subscription stays active until replaced, stopped
                                    // or disposed.
                                    await Task.Delay(timeSpan);
                                }
                            });
                        }
                    }
                }
                catch (Exception ex)
                {
                    Loggers.Log(
                        UnilyticLogLevel.Error,
                        Software.RalnovanLiveScanner,
                        $"CyrobexCaptureManager.ScanChannels: Error starting scan - {ex.GetType().Name}: {ex.Message}");
                    Loggers.Log(
                        UnilyticLogLevel.Error,
                        Software.RalnovanLiveScanner,
                        $"CyrobexCaptureManager.ScanChannels: Stack trace - {ex.StackTrace}");
                    
                    // The device is not dropped on a start failure; republishing reports whichever
                    // device is still held.
                    PublishAdapterList();
                }
            }
        }

        /// <summary>
        /// This ends monitoring and the channel hop loop. The device stays held, so ItsInitializedFlag stays true.
        /// </summary>
        public void StopScanning()
        {
            Loggers.Log(UnilyticLogLevel.Information, Software.RalnovanLiveScanner, "CyrobexCaptureManager.StopScanning: Called");

            lock (_deviceLock)
            {
                // A running hop loop sees the changed generation at its next check and returns.
                _scanGeneration++;
                _packetSubscription?.Dispose();
                _packetSubscription = null;

                if (_currentDevice != null)
                {
                    try
                    {
                        // Errors from EndMonitoring are only logged; the device is kept either
                        // way.
                        _currentDevice.EndMonitoring();
                        Loggers.Log(
                            UnilyticLogLevel.Information,
                            Software.RalnovanLiveScanner,
                            "CyrobexCaptureManager.StopScanning: Stopped monitoring");
                    }
                    catch (Exception ex)
                    {
                        Loggers.Log(
                            UnilyticLogLevel.Error,
                            Software.RalnovanLiveScanner,
                            $"CyrobexCaptureManager.StopScanning: Error - {ex.Message}");
                    }
                }
            }
        }

        /// <summary>
        /// Behaves exactly like Dispose, plus one extra log line.
        /// </summary>
        public void Cleanup()
        {
            Loggers.Log(UnilyticLogLevel.Information, Software.RalnovanLiveScanner, "CyrobexCaptureManager.Cleanup: Called");
            Dispose();
        }

        /// <summary>
        /// Callers must hold _deviceLock, and every call in this class does. It detaches the
        /// disconnect handler, disconnects and forgets the device, and disposes the packet
        /// subscription. It then calls PublishAdapterList, which with no device only logs.
        /// Disconnect errors are logged, and the device is cleared anyway.
        /// </summary>
        private void HandleDeviceFailure()
        {
            if (_currentDevice != null)
            {
                try
                {
                    _currentDevice.UnsubscribeForDisconnect(OnDeviceDisconnected);
                    _currentDevice.Disconnect();
                }
                catch (Exception ex)
                {
                    Loggers.Log(
                        UnilyticLogLevel.Warning,
                        Software.RalnovanLiveScanner,
                        $"CyrobexCaptureManager.HandleDeviceFailure: Error during disconnect: {ex.Message}");
                }
                _currentDevice = null;
            }

            _packetSubscription?.Dispose();
            _packetSubscription = null;

            PublishAdapterList();
        }

        /// <summary>
        /// Releases any existing packet subscription; the actual subscription is created when scanning channels
        /// </summary>
        private void SubscribeToPacketStream()
        {
            _packetSubscription?.Dispose();
            
            // Subscription will be created in ScanChannels() for each channel hop
            Loggers.Log(UnilyticLogLevel.Information, Software.RalnovanLiveScanner, 
                $"CyrobexCaptureManager: SubscribeToPacketStream called (will wait for ScanChannels to create actual subscription)");
        }

        /// <summary>
        /// The discovery subscription is disposed first, so discovery callbacks are detached before
        /// teardown. The packet subscription and the discovery service follow, and last the held
        /// device is disconnected under the lock. A disconnect error is logged and the field is
        /// cleared regardless. A running hop loop then finds no device at its next check and
        /// returns.
        /// </summary>
        public void Dispose()
        {
            _discoverySubscription?.Dispose();
            _packetSubscription?.Dispose();
            _discoveryService?.Dispose();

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
                        Loggers.Log(UnilyticLogLevel.Warning, Software.RalnovanLiveScanner, 
                            $"Error disconnecting Cyrobex device: {ex.Message}");
                    }
                    _currentDevice = null;
                }
            }

            Loggers.Log(UnilyticLogLevel.Information, Software.RalnovanLiveScanner, "CyrobexCaptureManager disposed");
        }

        #endregion
    }
}
