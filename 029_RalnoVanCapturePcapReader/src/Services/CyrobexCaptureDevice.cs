using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Reactive.Subjects;
using CyrobexCapture;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Capture.PcapReader.Services
{
    /// <summary>
    /// A WLAN Pi Go capture device at the endpoint its discovery found, reached through the device's capture service
    /// link (made on construction, so an endpoint where no device answers throws). Its supported channels are those its
    /// radio tunes to; while monitoring, each frame the radio captures on the channel it is tuned to comes out as a
    /// packet. When the link closes the device is gone: its disconnect handlers hear it, and so does the callback
    /// Initialize was given.
    /// </summary>
    public class CyrobexCaptureDevice : ICaptureDevice
    {
        private readonly CaptureServiceClient _link;
        private readonly Subject<PacketMetaData> _packets = new Subject<PacketMetaData>();
        private Action<CyrobexCaptureDevice> _onClosed;

        public CyrobexCaptureDevice(IPAddress address, int port, string name, int deviceIndex, int adapterRank, bool scannerOnlyMode)
        {
            IPAddress = address;
            Port = port;
            _link = new CaptureServiceClient(address, port);
            ItsAdapterInfo = new AdapterInfo(name, address + ":" + port, ScannerTypes.CaptureDevice);
            ItsSupportedChannels = new HashSet<Channel>(_link.Frequencies.Select(ToChannel).Where(channel => channel != null));
            _link.FrameCaptured += HandOn;
            _link.Closed += () =>
            {
                OnDisconnect?.Invoke(this);
                _onClosed?.Invoke(this);
            };
        }

        public IPAddress IPAddress { get; }

        public int Port { get; }

        public AdapterInfo ItsAdapterInfo { get; }

        public HashSet<Channel> ItsSupportedChannels { get; }

        public IObservable<PacketMetaData> ItsPacketStream => _packets;

        public event Action<ICaptureDevice> OnDisconnect;

        /// <summary>
        /// No file shows which versions of the device's capture service need an update, so none is asked for.
        /// </summary>
        public bool CheckForServiceUpdate(IEventAggregator eventAggregator)
        {
            return false;
        }

        public void Initialize(Action<CyrobexCaptureDevice> onClosed)
        {
            _onClosed = onClosed;
        }

        public void Start()
        {
            _link.Start();
        }

        public void StartMonitor()
        {
            _link.Start();
        }

        public void MonitorChannel(Channel channel)
        {
            _link.Tune((int)channel.ChannelFreqMhz);
        }

        public void StopMonitor()
        {
            _link.Stop();
        }

        public void Disconnect()
        {
            _link.Close();
        }

        private static Channel ToChannel(int frequencyMHz)
        {
            return Channel.GetChannel(Channel.NumberOfFrequency(frequencyMHz), Channel.BandOfFrequency(frequencyMHz));
        }

        private void HandOn(CapturedFrame frame)
        {
            Channel channel = ToChannel(frame.FrequencyMHz);
            if (channel == null)
            {
                return;
            }
            _packets.OnNext(new PacketMetaData
            {
                Timestamp = frame.Timestamp, Payload = frame.Frame, PacketLength = frame.Frame.Length, Rssi = frame.SignalDbm, Noise = frame.NoiseDbm,
                DataRate = frame.RateMbps, ChannelNumber = channel.ChannelNumber, FrequencyMHz = (uint)frame.FrequencyMHz, Band = channel.Band,
                ChannelInfo = new ChannelInfo(channel)
            });
        }
    }
}
