/*
 * Multiplexes several capture interfaces of one Onsite gRPC service into one packet stream per
 * interface. All instances share static state: one client, one capture call, one background reader
 * thread, and registries keyed by interface id and by channel. The public methods never call the
 * service themselves. MonitorChannel, StartMonitor and StopMonitor only enqueue requests. The
 * reader thread drains those queues, pushes a combined scan config, restarts the capture call and
 * then reads packets from it. Each packet is routed by its channel to the device last assigned
 * that channel and published on that device's observable.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Reactive.Subjects;
using System.Collections.Generic;
using System.Collections.Concurrent;

using Grpc.Core;

using RalnoVan.Tonic.Common;

using RalnoVan.WiFi.Core;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Services;

using Google.Protobuf;
using RalnoVan.Capture.Backend.Interfaces;

using OnsiteClient = Onsite.Onsite.OnsiteClient;


namespace RalnoVan.Capture.Pcap.Services
{
    /// <summary>
    /// An interface to the data from the Nomad OnSite
    /// </summary>
    public class NomadOnsiteDevice : ICaptureDevice
    {
        #region ICaptureDevice

        /// <summary>
        /// Create a new instance of the <see cref="NomadOnsiteDevice"/> class.
        /// </summary>
        /// <param name="adapterRank">A number used to sort adapters. Lower values appear higher in the list.</param>
        /// <param name="name">The human-readable name of the device.</param>
        public NomadOnsiteDevice(OnsiteClient connection, Onsite.Interface capInterface, int adapterRank, string name)
        {
            // Initialize connection if not already initialized
            if (_client is null)
            {
                // The client is static and shared, so only the connection given to the first
                // constructed device is kept; connection arguments passed to later devices are
                // ignored while it is set.
                _client = connection;
            }

            // The reader thread calls OnNext on this subject, so subscribers run synchronously on
            // that thread, not on the caller's.
            _packetStream = new Subject<PacketMetaData>();
            ItsCaptureInterface = capInterface;

            // The adapter's CurrentChannel is written later by the reader thread, when it applies
            // a channel request queued through MonitorChannel.
            ItsAdapterInfo = new AdapterInfo(0, name, adapterRank);
            // Supported channels are the union of the interface's 2.4, 5 and 6 GHz channel lists;
            // because this is a set, a channel reported in more than one list appears once.
            ItsSupportedChannels = capInterface
                .Band24
                .Channels
                .Select(j => Channel.ToChannel(j.Channel))
                .ToHashSet();

            ItsSupportedChannels.UnionWith(capInterface
                .Band5
                .Channels
                .Select(j => Channel.ToChannel(j.Channel))
                .ToHashSet());

            ItsSupportedChannels.UnionWith(capInterface
                .Band6
                .Channels
                .Select(j => Channel.ToChannel(j.Channel))
                .ToHashSet());

            // Start capture thread
            if (_readerThread is null)
            {
                // One reader thread serves every device: the first device starts it and later ones
                // reuse it. It is a foreground thread, so it keeps the process alive until its
                // loop ends.
                _readerThread = new Thread(NomadReaderThread);
                _readerThread.Start();
            }

            // Attach to static registry
            _devices.TryAdd(capInterface.Id, this);
        }

        /// <summary>
        /// <see cref="ICaptureDevice.Disconnect"/>
        /// </summary>
        public void Disconnect()
        {
            // Removing the entry stops later channel requests from updating this device and drops
            // it from the next scan config and capture request. Its entry in the channel registry
            // is not touched here.
            lock (_syncLock)
            {
                _ = _devices.TryRemove(ItsCaptureInterface.Id, out _);
            }

            // Handlers run after the removal, so they already see the device out of the registry.
            OnDisconnect?.Invoke(this);

            // Kill if everything is disconnected
            if (_devices.Count <= 0 && _readerThread is not null)
            {
                // The field is cleared before joining, so a device constructed afterwards starts a
                // new thread. The 100 ms join gives the loop a short chance to end; otherwise
                // Interrupt raises ThreadInterruptedException the next time the thread blocks.
                var thread = _readerThread;
                _readerThread = null;

                if (!thread.Join(100))
                {
                    thread.Interrupt();
                }
            }
        }

        /// <summary>
        /// <see cref="ICaptureDevice.MonitorChannel(Channel)"/>
        /// </summary>
        public void MonitorChannel(Channel channel)
        {
            // Only queued: on its next pass the reader thread sets the adapter's CurrentChannel,
            // maps the channel to this device and resends the full scan config.
            _channelRequests.Enqueue
            (
                new ChannelMonitorRequest()
                {
                    bvb = ItsCaptureInterface.Id,
                    bvc = channel
                }
            );
        }

        /// <summary>
        /// <see cref="ICaptureDevice.StartMonitor"/>
        /// </summary>
        public void StartMonitor()
        {
            // The flag is set before the request is queued, so when the reader thread rebuilds the
            // capture request it already counts this device as scanning.
            ItsIsScanning = true;
            _stateRequests.Enqueue
            (
                new StopStartRequest()
                {
                    bvd = ItsCaptureInterface.Id
                }
            );
        }

        /// <summary>
        /// <see cref="ICaptureDevice.StopMonitor"/>
        /// </summary>
        public void StopMonitor()
        {
            // Queues the same request type as StartMonitor. The request carries no on/off value
            // because the reader thread rebuilds the capture from every device's ItsIsScanning
            // flag. Stopping the last scanning device leaves no capture call running.
            ItsIsScanning = false;
            _stateRequests.Enqueue
            (
                new StopStartRequest()
                {
                    bvd = ItsCaptureInterface.Id
                }
            );
        }

        // Implements ICaptureDevice
        public event Action<ICaptureDevice> OnDisconnect;

        // Implements ICaptureDevice, ICaptureDevice.IsScanning
        public bool ItsIsScanning { get; private set; }

        // Implements ICaptureDevice, ICaptureDevice.ItsAdapterInfo
        public AdapterInfo ItsAdapterInfo { get; private set; }

        // Implements ICaptureDevice, ICaptureDevice.ItsSupportedChannels
        public HashSet<Channel> ItsSupportedChannels { get; private set; }

        // Implements ICaptureDevice, ICaptureDevice.PacketStreamData
        public IObservable<PacketMetaData> ItsPacketStream
        {
            get { return _packetStream; }
        }

        #endregion

        /// <summary>
        /// The capture interface of the Onsite service this device represents
        /// </summary>
        public Onsite.Interface ItsCaptureInterface { get; private set; }

        /// <summary>
        /// Thread for reading packets from Onsite service
        /// </summary>
        private static void NomadReaderThread()
        {
            ChannelMonitorRequest qData;
            Onsite.ChannelConfig cData;
            Onsite.ScanConfig scanConfig;
            NomadOnsiteDevice? capInterface;
            Onsite.CaptureRequest captureRequest;

            // Slot 0 holds a 10 ms delay and slot 1 the pending MoveNext, so WaitAny returning 1
            // means a read finished.
            Task[] readerTask = new Task[2];

            bool needUpdate, needMonitor, ok;

            try
            {
                // Each pass runs in this order: apply channel requests; push a scan config if any
                // were applied; restart the capture if a state request arrived; wait briefly for
                // one packet. The loop ends only through an exception or the break after a failed
                // read.
                while (true)
                {
                    needUpdate = false;

                    // Perform Capture Interface and channel configs
                    while (_channelRequests.TryDequeue(out qData))
                    {
                        // All requests queued since the last pass are applied in order, so the
                        // last one for a device sets its channel. The channel map keeps only the
                        // last device for a channel. For example, if two devices ask for channel
                        // 6, packets on 6 go only to the later one.
                        needUpdate = true;

                        // A request whose interface id is no longer registered is discarded.
                        if (_devices.TryGetValue(qData.bvb, out var device))
                        {
                            device.ItsAdapterInfo.CurrentChannel = qData.bvc;
                            _devicesByChannel.AddOrUpdate(qData.bvc, device, (chan, old) => device);
                        }
                    }

                    if (needUpdate)
                    {
                        // The config is rebuilt from every registered device that has a channel,
                        // not only those changed this pass, so each push describes the whole set.
                        scanConfig = new Onsite.ScanConfig();

                        // Build config to send to Onsite service
                        foreach (var data in _devices.Values.Where(i => i.ItsAdapterInfo.CurrentChannel != null))
                        {
                            cData = new Onsite.ChannelConfig()
                            {
                                Name = string.Empty
                            };
                            // Each interface gets one 20 MHz channel, sent as its unsigned channel
                            // number only.
                            cData.Channels
                                .Add(new Onsite.Channel()
                                {
                                    Channel_ = (uint)data.ItsAdapterInfo.CurrentChannel.ChannelNumber,
                                    Width = Onsite.ChannelWidth.ChannelWidth20
                                }
                                );
                            scanConfig.ChannelConfigs.Add(data.ItsCaptureInterface.Id, cData);
                        }

                        // Push config to Onsite Service
                        try
                        {
                            // The request queue is already drained, so a failed push is only
                            // logged. It is not retried until another channel request arrives.
                            _client!.SetScanConfig
                                (
                                    new Onsite.SetScanConfigRequest()
                                    {
                                        ScanConfig = scanConfig,
                                    }
                                );
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Failed to configure Onsite service: " + ex.Message, ex);
                        }
                    }

                    needMonitor = false;

                    // Perform capture on/off states
                    while (_stateRequests.TryDequeue(out _))
                    {
                        // Any number of pending start or stop requests collapse into a single
                        // restart.
                        needMonitor = true;
                    }

                    // Start/stop capture from server
                    if (needMonitor)
                    {
                        try
                        {
                            // If this call throws, the old capture call stays active and the rest
                            // of the restart is skipped.
                            _client!.Monitor(new Onsite.Null());
                            _captureCall?.Dispose();
                            _captureCall = null;
                            // The pending read belonged to the disposed call, so clearing the slot
                            // forces a fresh MoveNext on the new call.
                            readerTask[1] = null!;

                            // Build call mode
                            captureRequest = new Onsite.CaptureRequest();
                            // Only promiscuous data is requested, with associated and unassociated
                            // data turned off and no grouping.
                            captureRequest.IncludePromiscuousData = true;
                            captureRequest.IncludeAssociatedData = false;
                            captureRequest.IncludeUnassociatedData = false;
                            captureRequest.GroupingPolicy = Onsite.GroupingPolicy.NoGrouping;

                            // Add every interface that is scanning
                            foreach (var kvp in _devices.Where(i => i.Value.ItsIsScanning))
                            {
                                captureRequest.InterfaceIds.Add(kvp.Key);
                            }

                            // With no scanning interface, no call is started and _captureCall
                            // stays null, so the read step below is skipped until a later start
                            // request.
                            if (captureRequest.InterfaceIds.Count > 0)
                            {
                                // Start a new capture request
                                _captureCall = _client!.StartCapture(captureRequest);
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.Error("Failed to stop and start Onsite service capture: " + ex.Message, ex);
                        }
                    }

                    // Read one packet if enabled
                    if (_captureCall is not null)
                    {
                        ok = false;
                        try
                        {
                            // A fresh 10 ms delay each pass bounds the wait, so queued requests
                            // are handled within roughly 10 ms even when no packet arrives.
                            readerTask[0] = Task.Delay(10);
                            // A read still pending from an earlier pass is awaited again rather
                            // than started anew.
                            if (readerTask[1] is null || readerTask[1].IsCompleted)
                            {
                                readerTask[1] = _captureCall.ResponseStream.MoveNext();
                            }
                            // If the delay finishes first, ok stays false and the same pending
                            // MoveNext is awaited again on the next pass.
                            if (Task.WaitAny(readerTask) == 1)
                            {
                                ok = true;
                            }
                        }
                        catch (Exception ex)
                        {
                            // This catch takes every exception type raised inside the try. Each
                            // one removes and disconnects all registered devices and then ends the
                            // thread.
                            Logger.Error("Failed to read packet from Onsite service: " + ex.Message, ex);

                            // Kill all packet streams
                            while (_devices.Any())
                            {
                                // Work around lack of removeFirst in ConcurrentDictionary
                                if (!_devices.TryRemove(_devices.Keys.First(), out var reset))
                                {
                                    // If another thread removed that key first, the loop stops
                                    // here, even if other devices are still registered.
                                    break;
                                }

                                // The entry is already removed, but Disconnect still raises
                                // OnDisconnect for the device.
                                reset.Disconnect();
                            }

                            // Leaves the outer loop; the finally block then completes the streams.
                            break;
                        }

                        // Read successful?
                        if (ok)
                        {
                            var evt = _captureCall.ResponseStream.Current;

                            // Valid read?
                            if (evt != null)
                            {
                                // Events of any other type are ignored.
                                if (evt.TypeCase == Onsite.Event.TypeOneofCase.Data)
                                {
                                    var data = evt.Data.Content.ToByteArray();
                                    if (data.Length >= 28)
                                    {
                                        // Bytes 0 to 27 are a header, and bytes 20 to 23 hold the
                                        // payload length as a little-endian 32-bit integer. For
                                        // example, 0x40 0x01 0x00 0x00 gives 320, which is
                                        // accepted only if the array holds at least 348 bytes.
                                        int packetLength = data[20] | data[21] << 8 | data[22] << 16 | data[23] << 24;
                                        // A length with the top bit set reads as negative and is
                                        // dropped, as is one longer than the bytes after the
                                        // header; bytes beyond the length are ignored.
                                        if (packetLength >= 0 && packetLength <= data.Length - 28)
                                        {
                                            // The stream is a window over the existing array, and
                                            // its Length equals packetLength, which is passed to
                                            // the parser below.
                                            var stream = new MemoryStream(data, 28, packetLength);

                                            var reader = new PcapStreamReader(stream);
                                            bool failed = false;
                                            var packet = PacketMetaData.FromBinary(reader, (uint)stream.Length, out failed);

                                            // The channel is built from the parsed channel number
                                            // and band and is used only as the lookup key into the
                                            // channel map.
                                            Channel chan = new Channel(packet.ChannelNumber, packet.Band);
                                            if (!failed && packet.IsValid)
                                            {
                                                // Attach to channel monitor
                                                if (_devicesByChannel.TryGetValue(chan, out capInterface))
                                                {
                                                    // The parsed timestamp is replaced with the local
                                                    // time of receipt.
                                                    packet.Timestamp = DateTime.Now;

                                                    // Insert the channel into the packet
                                                    packet.ChannelNumber = (byte)capInterface.ItsAdapterInfo.CurrentChannelNumber;
                                                    // The channel number is overwritten with the mapped
                                                    // adapter's current channel. OnNext runs subscribers
                                                    // synchronously, so a slow subscriber delays the
                                                    // next read. Packets on unmapped channels are
                                                    // dropped.
                                                    capInterface._packetStream.OnNext(packet);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (ThreadInterruptedException ex)
            {
                // The Interrupt issued by Disconnect ends the thread quietly here when it lands
                // outside the inner read handler.
                Logger.Debug("{0}", ex.Message);
            }
            catch (ThreadAbortException ex)
            {
                Logger.Debug("{0}", ex.Message);
            }
            catch (Exception ex)
            {
                // Other exceptions escaping the inner handlers, such as from channel updates or
                // parsing, end the thread with an error log.
                Logger.Error("{0}", ex.Message);
            }
            finally // Cleanup state before exit
            {
                // Only devices in the channel map get OnCompleted: a device never assigned a
                // channel is not completed, and one mapped under several channels is reached once
                // per channel.
                foreach (var set in _devicesByChannel)
                {
                    set.Value._packetStream.OnCompleted();
                }
            }
        }

        #region private_vars

        /// <summary>
        /// The active capture stream from the onsite service
        /// </summary>
        private static AsyncServerStreamingCall<Onsite.Event>? _captureCall;

        /// <summary>
        /// The onsite service object
        /// </summary>
        private static OnsiteClient? _client;

        /// <summary>
        /// Thread to receive multiplexed data
        /// </summary>
        private static Thread? _readerThread;

        /// <summary>
        /// Lock for synchronizing public interfaces
        /// </summary>
        private static readonly object _syncLock = new object();

        /// <summary>
        /// Packets received for this capture interface
        /// </summary>
        private readonly Subject<PacketMetaData> _packetStream;

        /// <summary>
        /// Thread-safe set of capture interfaces in the system
        /// </summary>
        private static readonly ConcurrentDictionary<string, NomadOnsiteDevice> _devices = new ConcurrentDictionary<string, NomadOnsiteDevice>();

        /// <summary>
        /// ConcurrentDictionary used for channel to interface lookups
        /// </summary>
        private static readonly ConcurrentDictionary<Channel, NomadOnsiteDevice> _devicesByChannel = new ConcurrentDictionary<Channel, NomadOnsiteDevice>();

        /// <summary>
        /// Queue of Capture Interfaces which need to have their monitored Channel changed
        /// </summary>
        private static readonly ConcurrentQueue<ChannelMonitorRequest> _channelRequests = new ConcurrentQueue<ChannelMonitorRequest>();

        /// <summary>
        /// Queue of Capture Interfaces states to change
        /// </summary>
        private static readonly ConcurrentQueue<StopStartRequest> _stateRequests = new ConcurrentQueue<StopStartRequest>();
        #endregion
    }
}
