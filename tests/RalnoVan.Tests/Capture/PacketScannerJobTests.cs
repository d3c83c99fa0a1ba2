using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reactive.Subjects;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Capture.Backend.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Services;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Services;
using Xunit;

namespace RalnoVan.Tests.Capture
{
    /// <summary>
    /// The live packet scan (027) as MEF composes it under the scanner controller (087): a capture device found by
    /// a discovery service (a stand-in that hears the frames the test hands it) is scanned over the selected
    /// channels, what it hears reaches the Wi-Fi collections, and monitoring a BSSID holds it on the BSSID's
    /// channel.
    /// </summary>
    public sealed class PacketScannerJobTests : IDisposable
    {
        private static readonly Channel Channel1 = Channel.GetChannel(1, ChannelBand.TwoPointFourGHz);
        private static readonly Channel Channel6 = Channel.GetChannel(6, ChannelBand.TwoPointFourGHz);
        private static readonly Channel Channel36 = Channel.GetChannel(36, ChannelBand.FiveGHz);
        private readonly IEventAggregator _events = new EventAggregator();
        private readonly Discovery _discovery = new Discovery();
        private readonly CompositionContainer _container;

        public PacketScannerJobTests()
        {
            _container = WiFi.ScannerControllerJobTests.Compose(_events, typeof(PacketScannerService), typeof(CaptureHandler), typeof(PacketMetaDataProcessor),
                typeof(WiFiCollectionsService), typeof(WiFiCollections), typeof(TrimService), typeof(OuiFileVendorGenerator));
            _container.ComposeExportedValue<IAppSettingsAccessor>(new WiFi.WiFiAnalyticsJobTests.MemorySettings { { "currentSelectedChannels", new List<string> { "1", "6", "36" } } });
            _container.ComposeExportedValue<ICaptureDiscoveryService>(_discovery);
        }

        public void Dispose()
        {
            WiFi.ScannerControllerJobTests.Release(_container);
        }

        [Fact]
        public void AFoundDeviceScansTheSelectedChannelsFillsTheCollectionsAndDwellsOnAMonitoredBssidsChannel()
        {
            _container.GetExportedValue<IScannerController>();
            var heard = new BlockingCollection<IBssidDetails>();
            _events.GetEvent<BssidAddedEvent>().Subscribe(heard.Add, ThreadOption.PublisherThread, true);
            var device = new CaptureDevice(Channel1, Channel6, Channel36);

            _discovery.Found.OnNext(device);

            Assert.Equal(Channel1, device.NextTune());
            Assert.Equal(Channel6, device.NextTune());
            device.Hear(CaptureFrames.Beacon(0x10, "Office"), Channel6);
            Assert.True(heard.TryTake(out IBssidDetails office, TimeSpan.FromSeconds(10)));
            Assert.Same(office, _container.GetExportedValue<IWiFiCollections>().GetBssid(office.ItsBssid));
            Assert.Equal("Office", office.ItsSsid);
            Assert.Equal(Channel6, office.Channel);

            _events.GetEvent<StateChangeRequestScanBssidEvent>().Publish(office);

            Assert.Equal(Channel6, device.LastTune());
            Assert.Equal(Channel6, device.NextTune());
        }

        /// <summary>
        /// A capture adapter: it hears a frame on the channel the test names, and records the channels it is tuned
        /// to.
        /// </summary>
        private sealed class CaptureDevice : ICaptureDevice
        {
            private readonly Subject<PacketMetaData> _packets = new Subject<PacketMetaData>();
            private readonly BlockingCollection<Channel> _tunes = new BlockingCollection<Channel>();

            public CaptureDevice(params Channel[] channels)
            {
                ItsSupportedChannels = new HashSet<Channel>(channels);
            }

            public AdapterInfo ItsAdapterInfo { get; } = new AdapterInfo("test adapter", "1", ScannerTypes.CaptureDevice);
            public HashSet<Channel> ItsSupportedChannels { get; }
            public IObservable<PacketMetaData> ItsPacketStream => _packets;
            public event Action<ICaptureDevice> OnDisconnect;
            public void StartMonitor() { }
            public void MonitorChannel(Channel channel) => _tunes.Add(channel);
            public void StopMonitor() { }
            public void Disconnect() => OnDisconnect?.Invoke(this);

            public void Hear(byte[] frame, Channel channel)
            {
                _packets.OnNext(new PacketMetaData
                {
                    Timestamp = DateTime.Now, Payload = frame, PacketLength = frame.Length, Rssi = -50, ChannelNumber = channel.ChannelNumber,
                    FrequencyMHz = (uint)channel.ChannelFreqMhz, Band = channel.Band, ChannelInfo = new ChannelInfo(channel)
                });
            }

            public Channel NextTune()
            {
                Assert.True(_tunes.TryTake(out Channel channel, TimeSpan.FromSeconds(10)));
                return channel;
            }

            /// <summary>The channel it was tuned to last, of those it was tuned to since the last look.</summary>
            public Channel LastTune()
            {
                Channel channel = null;
                while (_tunes.TryTake(out Channel tune))
                {
                    channel = tune;
                }
                return channel;
            }
        }

        private sealed class Discovery : ICaptureDiscoveryService
        {
            public readonly Subject<ICaptureDevice> Found = new Subject<ICaptureDevice>();
            public IObservable<ICaptureDevice> DetectContinuous() => Found;
            public void Dispose() => Found.Dispose();
        }
    }
}
