using RalnoVan.WiFi.Core.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Capture.Backend.Models;
using RalnoVan.Capture.Backend.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Capture.Pcap.Services
{
    /// <summary>
    /// Orchestrates multiple capture discovery services.
    /// Aggregates packets from all capture devices and manages channel hopping.
    /// </summary>
    [Export(typeof(ICaptureHandler))]
    [Export(typeof(MultiprotocolCaptureService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class MultiprotocolCaptureService : ICaptureHandler, IDisposable
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly List<ICaptureDiscoveryService> _discoveryServices;
        private readonly IDisposable _subscription;
        private readonly CancellationTokenSource _cts = new CancellationTokenSource();
        private readonly ManualResetEventSlim channelHopControl = new ManualResetEventSlim(true);
        /// <summary>
        /// Next device index. It only grows, even when devices are removed.
        /// </summary>
        private int cntValUnderStopScaningThread = 0;
        private readonly ConcurrentDictionary<int, ICaptureDevice> staticCaptureDevicesWithCyrobexDiscovery;
        private readonly object captureHandlerStatesManipulator;
        private ProcessPacket _processPacket;
        private IObservable<IList<PacketMetaData>> _processPacketBatches;
        private IDisposable _batchingSubscription;
        private IChannelScheduler channelScheduler;
        private DataSourceInfo sourceInfo;
        private readonly Thread _channelManagementThread;
        private DateTime lastPublishedTimestamp;
        private TimeSpan hopTime;
        private Dictionary<int, Channel> lastUsedChannelsInsteadOfAsynchr;
        private readonly Dictionary<int, AdapterCaptureStatus> adapterStatus = new Dictionary<int, AdapterCaptureStatus>();
        private volatile bool _disposed;
        private RealtekDiscoveryService _realtekDiscovery;
        private IDisposable _realtekSubscription;
        private int previousAdapterCount = -1;
        private readonly object channelAccessLock = new object();
        private HashSet<Channel> supportedChannels;

        /// <summary>
        /// Gets the set of channels supported by the capture devices (union of all devices' channels).
        /// </summary>
        public HashSet<Channel> ItsSupportedChannels
        {
            get { return supportedChannels; }
            private set { supportedChannels = value; }
        }

        /// <summary>
        /// Gets whether the MultiprotocolCaptureService is initialized and ready for scanning.
        /// Returns true if one or more devices exist.
        /// </summary>
        public bool ItsInitializedFlag => staticCaptureDevicesWithCyrobexDiscovery.Count > 0;

        /// <summary>
        /// Gets the number of discovered capture adapters.
        /// </summary>
        public int ItsAdapterCount
        {
            get { return staticCaptureDevicesWithCyrobexDiscovery.Count; }
        }

        /// <summary>
        /// Gets the channel scheduler currently in use, or null.
        /// </summary>
        public IChannelScheduler ItsChannelScheduler
        {
            get { return channelScheduler; }
        }

        /// <summary>
        /// Gets the dictionary of discovered capture devices. Key is the device index.
        /// </summary>
        public IReadOnlyDictionary<int, ICaptureDevice> ItsCaptureDevices
        {
            get { return staticCaptureDevicesWithCyrobexDiscovery; }
        }

        /// <summary>
        /// Initializes a new instance of MultiprotocolCaptureService.
        /// </summary>
        /// <param name="eventAggregator">Event aggregator for publishing channel changes and adapter updates.</param>
        /// <param name="adapterRankProviderService">Service for retrieving adapter ranking priority.</param>
        /// <param name="administratorService">Service for checking administrator permissions and managing elevation.</param>
        /// <param name="authService">Service for authentication.</param>
        [ImportingConstructor]
        public MultiprotocolCaptureService(
            IEventAggregator eventAggregator,
            IAdapterRankProviderService adapterRankProviderService,
            IAdministratorService administratorService,
            IAuthService authService)
        {
            this._eventAggregator = eventAggregator;
            captureHandlerStatesManipulator = new object();
            staticCaptureDevicesWithCyrobexDiscovery = new ConcurrentDictionary<int, ICaptureDevice>();
            lastUsedChannelsInsteadOfAsynchr = new Dictionary<int, Channel>();

            CyrobexCaptureDiscoveryService cyrobexDiscovery = new CyrobexCaptureDiscoveryService(
                eventAggregator, adapterRankProviderService, authService);

            // The Nomad service is given the Cyrobex service, so the Cyrobex service has to be
            // created first.
            NomadOnsiteDiscoveryService nomadDiscovery = new NomadOnsiteDiscoveryService(
                adapterRankProviderService, authService, cyrobexDiscovery);

            _discoveryServices = new List<ICaptureDiscoveryService>
            {
                cyrobexDiscovery,
                nomadDiscovery
            };

            // Subscribe to all discovery services
            _subscription = _discoveryServices.Select(discovery => Observable.Defer(discovery.DetectContinuous)
                .Catch((Exception ex) =>
                {
                    Trace.TraceError("[MultiprotocolCaptureService] Discovery '" + discovery.GetType().Name +
                        "' faulted, restarting in 5s: " + ex);
                    // The timer emits nothing and completes after 5 s, so Repeat resubscribes
                    // through Defer and gets a fresh DetectContinuous sequence. A sequence that
                    // completes normally is resubscribed at once, with no delay.
                    return Observable.Timer(TimeSpan.FromSeconds(5))
                        .Select(x => default(ICaptureDevice))
                        .IgnoreElements();
                })
                .Repeat())
                .Merge()
                .Subscribe(OnCaptureDeviceDiscovered);

            ItsSupportedChannels = new HashSet<Channel>();

            // Start the channel hopping thread
            _channelManagementThread = new Thread(ChannelHopFunc);
            // Started last, after every field it reads is set. A new Thread is a foreground
            // thread, so it keeps the process alive until Dispose cancels it.
            _channelManagementThread.Start();
        }

        /// <summary>
        /// Enables Realtek native driver detection on top of the other discovery services.
        /// Does nothing if it is already enabled.
        /// </summary>
        /// <param name="adapterRankProviderService">Service for retrieving adapter ranking priority.</param>
        /// <param name="administratorService">Service for checking administrator permissions.</param>
        /// <param name="authService">Service for authentication.</param>
        public void EnableRealtekCapture(
            IAdapterRankProviderService adapterRankProviderService,
            IAdministratorService administratorService,
            IAuthService authService)
        {
            Trace.TraceInformation("[MultiprotocolCaptureService] EnableRealtekCapture called.");
            if (_realtekDiscovery != null)
            {
                Trace.TraceWarning("[MultiprotocolCaptureService] RealtekDiscoveryService already initialized. Skipping.");
                return;
            }

            Trace.TraceInformation("[MultiprotocolCaptureService] Creating RealtekDiscoveryService instance.");
            _realtekDiscovery = new RealtekDiscoveryService(_eventAggregator, adapterRankProviderService, administratorService, authService);
            // This uses Detect directly, not the restarting pipeline built in the constructor.
            // Devices found here share the same index counter.
            _realtekSubscription = _realtekDiscovery.Detect()
                .Subscribe(OnCaptureDeviceDiscovered);
            Trace.TraceInformation("[MultiprotocolCaptureService] RealtekDiscoveryService started and subscription created.");
        }

        /// <summary>
        /// Registers a newly discovered capture device under the next device index.
        /// </summary>
        private void OnCaptureDeviceDiscovered(ICaptureDevice device)
        {
            lock (captureHandlerStatesManipulator)
            {
                int deviceIndex = cntValUnderStopScaningThread;
                cntValUnderStopScaningThread = cntValUnderStopScaningThread + 1;
                // The adapter number is the same value as the dictionary key, the scheduler key
                // and the adapterStatus key. For example, the third adapter discovered gets number
                // 2 in all four places.
                device.AdapterInfo.CaptureAdapterNumber = deviceIndex;
                staticCaptureDevicesWithCyrobexDiscovery[deviceIndex] = device;
                // Any notification from the device removes it under the index captured here.
                // Indices only grow, so a removed index is never reused, and a scheduler still
                // holding it finds no device.
                device.Subscribe(d => RemoveCaptureDevice(deviceIndex));
            }

            RefreshCaptureDevices();
        }

        /// <summary>
        /// Sets the function that processes every captured packet.
        /// </summary>
        /// <param name="packetProcessor">The function that processes incoming captured packets.</param>
        public void SetPacketProcessor(ProcessPacket packetProcessor)
        {
            _processPacket = packetProcessor;
        }

        /// <summary>
        /// Sets a <see cref="IChannelScheduler"/> for a channel switching mechanism. Takes and replaces the current <see cref="IChannelScheduler"/> in use.
        /// </summary>
        public void ScanChannels(DataSourceInfo sourceInfo, IChannelScheduler channelScheduler)
        {
            if (_disposed)
            {
                return;
            }

            this.sourceInfo = sourceInfo ?? throw new ArgumentNullException(nameof(sourceInfo), "DataSourceInfo cannot be null");

            // Dispose previous scheduler
            this.channelScheduler?.Dispose();
            this.channelScheduler = null;

            // Validate scheduler has any devices
            if (channelScheduler == null || channelScheduler.Devices == null || channelScheduler.Devices.Count == 0)
            {
                Trace.TraceWarning("[MultiprotocolCaptureService] ScanChannels called with no available devices for scheduler. Skipping channel scheduling.");
                return; // Never assign an invalid scheduler
            }

            // The scheduler is stored even when there are no devices yet. The hop thread waits
            // until devices appear, and RefreshCaptureDevices then triggers its scanning.
            this.channelScheduler = channelScheduler;

            // Only start scheduling if we have devices
            if (staticCaptureDevicesWithCyrobexDiscovery.Count == 0)
            {
                return;
            }

            if (_processPacketBatches != null)
            {
                // The batches are flattened back into single packets for the scheduler.
                this.channelScheduler.TriggerScanning(_processPacketBatches.SelectMany<IList<PacketMetaData>, PacketMetaData>(i => i));
            }

            // Resets the hop reference time, so packets tagged before the first hop are measured
            // from the start of the scan.
            lastPublishedTimestamp = DateTime.Now;
            foreach (KeyValuePair<int, ICaptureDevice> device in this.channelScheduler.Devices)
            {
                // The scheduler may list indices of adapters that have since been removed; those
                // are skipped.
                if (staticCaptureDevicesWithCyrobexDiscovery.TryGetValue(device.Key, out var captureDevice))
                {
                    captureDevice.StartCapture();
                }
                else
                {
                    Trace.TraceWarning("MultiprotocolCaptureService.ScanChannels(): channelScheduler references an adapter no longer connected");
                }
            }
        }

        /// <summary>
        /// Stops all active scanning operations by clearing the channel scheduler.
        /// This pauses the channel hopping while keeping capture devices alive.
        /// The scheduler can be restored by calling ScanChannels() again.
        /// </summary>
        public void StopScanning()
        {
            Trace.TraceInformation("[MultiprotocolCaptureService] StopScanning called - clearing scheduler to pause channel hopping");

            // Dispose and clear the channel scheduler to pause channel hopping
            channelScheduler?.Dispose();
            // With no scheduler, the hop thread falls back to its 100 ms idle poll while the
            // devices stay open.
            channelScheduler = null;
        }

        /// <summary>
        /// Disposes all capture and scheduling resources: cancellation, subscriptions, discovery services and capture devices.
        /// Can be safely called multiple times.
        /// </summary>
        public void Dispose()
        {
            if (_disposed) { return; }

            // Set first so that ScanChannels and the hop loop stop starting new work during
            // teardown.
            _disposed = true;

            _batchingSubscription?.Dispose();
            _batchingSubscription = null;

            StopScanning();

            _cts.Cancel();
            // Releases anything waiting on channelHopControl before it is disposed.
            channelHopControl.Set();

            _cts?.Dispose();
            channelHopControl?.Dispose();

            _subscription?.Dispose();
            _realtekSubscription?.Dispose();

            foreach (var discoveryService in _discoveryServices)
            {
                discoveryService.Dispose();
            }
            _discoveryServices.Clear();

            if (_realtekDiscovery != null)
            {
                _realtekDiscovery.Dispose();
            }

            // This loop only ends because disposing a device triggers the subscription made in
            // OnCaptureDeviceDiscovered, which removes that device from the dictionary. A device
            // whose Dispose does not cause that removal would keep this loop spinning.
            while (staticCaptureDevicesWithCyrobexDiscovery.Count > 0)
            {
                staticCaptureDevicesWithCyrobexDiscovery.First().Value.Dispose();
            }
        }

        /// <summary>
        /// Rebuilds the supported channels and the packet batching of all capture devices,
        /// then publishes an AdapterInfoListUpdatedEvent if the adapter count has changed.
        /// </summary>
        private void RefreshCaptureDevices()
        {
            lock (captureHandlerStatesManipulator)
            {
                HashSet<Channel> hashSet = new HashSet<Channel>();
                foreach (var item in staticCaptureDevicesWithCyrobexDiscovery)
                {
                    // The supported set is the union of the devices' channels. For example, {1, 6}
                    // and {6, 11} give {1, 6, 11}.
                    hashSet.UnionWith(item.Value.SchedulableChannels);
                }

                ItsSupportedChannels = hashSet;
                // The old batching subscription is dropped before the new one is made, so no
                // packet is processed by both pipelines.
                _batchingSubscription?.Dispose();

                _processPacketBatches = staticCaptureDevicesWithCyrobexDiscovery
                    .Select(i => i.Value.Packets)
                    .Merge()
                    .Buffer(TimeSpan.FromMilliseconds(500))
                    .Where(x => x.Any())
                    .ObserveOn(TaskPoolScheduler.Default);
                _batchingSubscription = _processPacketBatches.Subscribe(ProcessPacket);
                ClearAdapterCaptureStatus();
                if (channelScheduler != null)
                {
                    // A scheduler set earlier gets the rebuilt stream, so devices added or removed
                    // while scanning feed it. This includes a scheduler stored by ScanChannels
                    // before any device existed.
                    channelScheduler.TriggerScanning(_processPacketBatches.SelectMany<IList<PacketMetaData>, PacketMetaData>(x => x));
                }
            }

            int currentAdapterCount = staticCaptureDevicesWithCyrobexDiscovery.Count;
            lock (channelAccessLock)
            {
                // Only a change in the count is published. Because previousAdapterCount starts at
                // -1, the first refresh always publishes.
                if (currentAdapterCount == previousAdapterCount)
                {
                    Debug.WriteLine(string.Format("[MultiprotocolCaptureService] Skipping AdapterInfoListUpdatedEvent publish: count unchanged ({0})", currentAdapterCount));
                    return;
                }

                previousAdapterCount = currentAdapterCount;
                List<AdapterInfo> adapterInfos = staticCaptureDevicesWithCyrobexDiscovery.Select(i => i.Value.AdapterInfo).ToList();
                Debug.WriteLine(string.Format("[MultiprotocolCaptureService] Publishing AdapterInfoListUpdatedEvent: count={0}", currentAdapterCount));
                _eventAggregator.GetEvent<AdapterInfoListUpdatedEvent>().Publish(new AdapterInfoListUpdatedEventArgs(ScannerTypes.Pcap, adapterInfos));
            }
        }

        /// <summary>
        /// Callback function to process packets received from devices.
        /// </summary>
        private void ProcessPacket(IList<PacketMetaData> packets)
        {
            foreach (PacketMetaData packet in packets)
            {
                // Each packet is tagged with the hop state current when its batch is handled, not
                // when the packet was captured.
                ChannelScanInfo scanInfo = new ChannelScanInfo(lastUsedChannelsInsteadOfAsynchr, lastPublishedTimestamp, hopTime, sourceInfo);
                packet.ChannelScanInfo = scanInfo;
                // Packets from an adapter without a status entry, such as one already removed,
                // still get processed but update no status.
                lock (adapterStatus)
                {
                    if (adapterStatus.ContainsKey(packet.CaptureAdapterNumber))
                    {
                        adapterStatus[packet.CaptureAdapterNumber].LastPacketTime = packet.Timestamp;
                    }
                }
                _processPacket?.Invoke(packet);
            }
        }

        /// <summary>
        /// Runs until disposed. Sets each scheduled device to its next channel, publishes the
        /// channel change and waits for the scheduler's hop time.
        /// </summary>
        private void ChannelHopFunc()
        {
            try
            {
                while (!_disposed && !_cts.Token.IsCancellationRequested)
                {
                    // Read into a local once, so StopScanning setting the field to null partway
                    // through an iteration cannot cause a null dereference here.
                    IChannelScheduler scheduler = channelScheduler;
                    if (scheduler == null || staticCaptureDevicesWithCyrobexDiscovery.Count == 0)
                    {
                        // Idle poll: it checks for a scheduler or devices every 100 ms and returns
                        // true as soon as cancellation is requested.
                        if (_cts.Token.WaitHandle.WaitOne(100))
                        {
                            return;
                        }
                        continue;
                    }

                    Dictionary<int, Channel> channelChanges = scheduler.GetNextChannels();

                    if (staticCaptureDevicesWithCyrobexDiscovery.Count > 0)
                    {
                        foreach (KeyValuePair<int, Channel> change in channelChanges)
                        {
                            if (staticCaptureDevicesWithCyrobexDiscovery.TryGetValue(change.Key, out var dev))
                            {
                                dev.SetChannel(change.Value);
                            }
                            else
                            {
                                Trace.TraceWarning("MultiprotocolCaptureService.ChannelHopFunc(): channelScheduler references an adapter no longer connected");
                            }
                        }
                    }

                    // A new dictionary replaces the old one instead of being changed in place.
                    // That way a ChannelScanInfo built in ProcessPacket keeps a consistent set of
                    // channels.
                    lastUsedChannelsInsteadOfAsynchr = channelChanges;
                    lastPublishedTimestamp = DateTime.Now;
                    // Published on the task pool so slow subscribers do not delay the next hop.
                    Task.Run(() => _eventAggregator.GetEvent<CaptureChannelChangedEvent>().Publish(channelChanges));
                    // The hop time is taken from the scheduler on every hop, so a replaced
                    // scheduler's timing applies from its first hop.
                    hopTime = scheduler.HopTime;

                    try
                    {
                        // Dispose cancels and then disposes _cts, so this wait either returns true
                        // or throws ObjectDisposedException. Both end the thread.
                        if (_disposed || _cts.Token.WaitHandle.WaitOne(hopTime))
                        {
                            return;
                        }
                    }
                    catch (ObjectDisposedException)
                    {
                        return;
                    }
                }
            }
            finally
            {
                try
                {
                    channelHopControl.Reset();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// Removes a capture device and refreshes the device state.
        /// </summary>
        /// <param name="deviceIndex">The index of the device concerned</param>
        private void RemoveCaptureDevice(int deviceIndex)
        {
            staticCaptureDevicesWithCyrobexDiscovery.TryRemove(deviceIndex, out _);
            RefreshCaptureDevices();
        }

        /// <summary>
        /// Clears the adapter capture statuses and sets them back to their default.
        /// </summary>
        private void ClearAdapterCaptureStatus()
        {
            lock (adapterStatus)
            {
                adapterStatus.Clear();
                foreach (KeyValuePair<int, ICaptureDevice> device in staticCaptureDevicesWithCyrobexDiscovery)
                {
                    AdapterCaptureStatus status = new AdapterCaptureStatus();
                    status.LastPacketTime = DateTime.Now;
                    // Every current adapter starts with a last-packet time of now, not the time of its
                    // last real packet.
                    adapterStatus[device.Key] = status;
                }
            }
        }
    }
}
