using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using Inssider.Common.Logging;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Capture.Backend.Services
{
    /// <summary>
    /// The capture handler the adapter status and the time graphs read: it keeps the capture devices the
    /// discovery services find, numbered in the order found (their adapter numbers, the keys the schedulers
    /// use), announces the list of their adapters when it changes, hands every packet they capture to the packet
    /// processor (tagged with the pass its device is on) and to the scheduler, and tunes each device the scheduler
    /// selects to the channel it gives, again after each dwell the scheduler asks for. The discovery services of
    /// the capture parts are not built, so it finds no device here.
    /// </summary>
    [Export(typeof(ICaptureHandler))]
    public class CaptureHandler : ICaptureHandler
    {
        private readonly ConcurrentDictionary<int, ICaptureDevice> _captureDevices = new ConcurrentDictionary<int, ICaptureDevice>();
        private readonly ConcurrentDictionary<int, ChannelScanInfo> _channelScanInfos = new ConcurrentDictionary<int, ChannelScanInfo>();
        private readonly Subject<PacketMetaData> _packets = new Subject<PacketMetaData>();
        private readonly object _schedulerLock = new object();
        private readonly IEventAggregator _eventAggregator;
        private ProcessPacket _packetProcessor;
        private DataSourceInfo _sourceInfo;
        private Timer _hopTimer;
        private int _nextDeviceIndex = -1;

        [ImportingConstructor]
        public CaptureHandler(IEventAggregator eventAggregator, [ImportMany] IEnumerable<ICaptureDiscoveryService> discoveryServices)
        {
            _eventAggregator = eventAggregator;
            foreach (ICaptureDiscoveryService discoveryService in discoveryServices)
            {
                discoveryService.DetectContinuous().Subscribe(AddCaptureDevice);
            }
        }

        public bool ItsInitializedFlag => !_captureDevices.IsEmpty;

        public HashSet<Channel> ItsSupportedChannels => new HashSet<Channel>(_captureDevices.Values.SelectMany(device => device.ItsSupportedChannels));

        public IReadOnlyDictionary<int, ICaptureDevice> ItsCaptureDevices => _captureDevices;

        public int ItsAdapterCount => _captureDevices.Count;

        public IChannelScheduler ItsChannelScheduler { get; private set; }

        public void SetPacketProcessor(ProcessPacket packetProcessor)
        {
            _packetProcessor = packetProcessor;
        }

        /// <summary>
        /// Replaces the scheduler in use, gives it the captured packets to watch and tunes each device it selects to
        /// its next channel.
        /// </summary>
        public void ScanChannels(DataSourceInfo sourceInfo, IChannelScheduler channelScheduler)
        {
            lock (_schedulerLock)
            {
                StopScanning();
                _sourceInfo = sourceInfo;
                ItsChannelScheduler = channelScheduler;
                channelScheduler.WatchPackets(_packets);
                _hopTimer = new Timer(OnHopTimer, channelScheduler, Timeout.Infinite, Timeout.Infinite);
                HopChannels(channelScheduler);
            }
        }

        public void StopScanning()
        {
            lock (_schedulerLock)
            {
                _hopTimer?.Dispose();
                _hopTimer = null;
                ItsChannelScheduler?.Dispose();
                ItsChannelScheduler = null;
            }
        }

        /// <summary>
        /// Tunes each device the scheduler selects to its next channel, each the start of a pass over that channel
        /// for the dwell the scheduler asks for, after which it hops again while the scheduler is still in use.
        /// </summary>
        private void HopChannels(IChannelScheduler channelScheduler)
        {
            lock (_schedulerLock)
            {
                if (channelScheduler != ItsChannelScheduler)
                {
                    return;
                }

                TimeSpan dwell = channelScheduler.GetNextDwell();
                DateTime passStart = DateTime.Now;
                foreach (KeyValuePair<int, Channel> deviceChannel in channelScheduler.GetNextChannels())
                {
                    if (_captureDevices.TryGetValue(deviceChannel.Key, out ICaptureDevice device))
                    {
                        _channelScanInfos[deviceChannel.Key] = new ChannelScanInfo(new[] { deviceChannel.Value.ChannelNumber }, passStart, dwell, ScanningState.Scanning, _sourceInfo);
                        device.MonitorChannel(deviceChannel.Value);
                    }
                }
                _hopTimer.Change(dwell, Timeout.InfiniteTimeSpan);
            }
        }

        private void OnHopTimer(object channelScheduler)
        {
            try
            {
                HopChannels((IChannelScheduler)channelScheduler);
            }
            catch (Exception ex)
            {
                Logger.LogError("CaptureHandler: the channel hop failed: " + ex.Message, ex);
            }
        }

        private void AddCaptureDevice(ICaptureDevice device)
        {
            int deviceIndex = Interlocked.Increment(ref _nextDeviceIndex);
            device.ItsAdapterInfo.Id = deviceIndex;
            _captureDevices[deviceIndex] = device;
            device.OnDisconnect += disconnected =>
            {
                _captureDevices.TryRemove(deviceIndex, out _);
                PublishAdapters();
            };
            device.ItsPacketStream.Subscribe(packet => HandOn(deviceIndex, packet));
            device.StartMonitor();
            PublishAdapters();
        }

        /// <summary>
        /// Until the device is first tuned, its pass is over the channel the packet was captured on.
        /// </summary>
        private void HandOn(int deviceIndex, PacketMetaData packet)
        {
            packet.ChannelScanInfo = _channelScanInfos.GetOrAdd(deviceIndex,
                index => new ChannelScanInfo(new[] { packet.ChannelNumber }, packet.Timestamp, TimeSpan.Zero, ScanningState.Scanning, _sourceInfo));
            _packetProcessor?.Invoke(packet);
            _packets.OnNext(packet);
        }

        private void PublishAdapters()
        {
            List<AdapterInfo> adapters = _captureDevices.OrderBy(device => device.Key).Select(device => device.Value.ItsAdapterInfo).ToList();
            _eventAggregator.GetEvent<AdapterInfoListUpdatedEvent>().Publish(new AdapterInfoList(ScannerTypes.CaptureDevice, adapters));
        }
    }
}
