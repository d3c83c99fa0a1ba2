using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Capture.Backend.Services
{
    /// <summary>
    /// The capture handler the adapter status and the time graphs read: it keeps the capture devices the
    /// discovery services find, numbered in the order found (their adapter numbers, the keys the schedulers
    /// use), hands every packet they capture to the packet processor, and tunes each device the scheduler
    /// selects to the channel it gives. The discovery services of the capture parts are not built, so it finds
    /// no device here.
    /// </summary>
    [Export(typeof(ICaptureHandler))]
    public class CaptureHandler : ICaptureHandler
    {
        private readonly ConcurrentDictionary<int, ICaptureDevice> _captureDevices = new ConcurrentDictionary<int, ICaptureDevice>();
        private ProcessPacket _packetProcessor;
        private int _nextDeviceIndex = -1;

        [ImportingConstructor]
        public CaptureHandler([ImportMany] IEnumerable<ICaptureDiscoveryService> discoveryServices)
        {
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
        /// Replaces the scheduler in use and tunes each device it selects to its next channel.
        /// </summary>
        public void ScanChannels(DataSourceInfo sourceInfo, IChannelScheduler channelScheduler)
        {
            ItsChannelScheduler?.Dispose();
            ItsChannelScheduler = channelScheduler;
            foreach (KeyValuePair<int, Channel> deviceChannel in channelScheduler.GetNextChannels())
            {
                if (_captureDevices.TryGetValue(deviceChannel.Key, out ICaptureDevice device))
                {
                    device.MonitorChannel(deviceChannel.Value);
                }
            }
        }

        public void StopScanning()
        {
            ItsChannelScheduler?.Dispose();
            ItsChannelScheduler = null;
        }

        private void AddCaptureDevice(ICaptureDevice device)
        {
            int deviceIndex = Interlocked.Increment(ref _nextDeviceIndex);
            _captureDevices[deviceIndex] = device;
            device.OnDisconnect += disconnected => _captureDevices.TryRemove(deviceIndex, out _);
            device.ItsPacketStream.Subscribe(packet => _packetProcessor?.Invoke(packet));
            device.StartMonitor();
        }
    }
}
