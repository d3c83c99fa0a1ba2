using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reactive.Subjects;
using System.Threading;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Capture.Backend.Services;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Local.WiSpy.Services;
using RalnoVan.Monolith.Windows.Services;
using RalnoVan.SweepDeviceSqlStore.Services;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.Tonic.SweepDevice.Interfaces;
using RalnoVan.Tonic.SweepDevice.Services;
using RalnoVan.UnilyticsLogger.Services;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Services;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFiAnalytics.Services;
using Xunit;
using IDataStoreConnection = RalnoVan.Model.Interface.IDataStoreConnection;
using SweepDeviceSelector = RalnoVan.Local.SweepDevice.Models.SweepDeviceSelector;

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
            _container = new CompositionContainer(new TypeCatalog(typeof(ScannerController), typeof(ScanningStateModel), typeof(UnilyticsLoggerService),
                typeof(TonicSweepDeviceManager), typeof(SweepLogger), typeof(WiSpyDeviceConfigStrategy), typeof(SweepDeviceSelector), typeof(WsxDataModel),
                typeof(SweepDeviceSQLiteStore), typeof(PacketScannerService), typeof(CaptureHandler), typeof(PacketMetaDataProcessor),
                typeof(WiFiCollectionsService), typeof(WiFiCollections), typeof(TrimService), typeof(OuiFileVendorGenerator)));
            _container.ComposeExportedValue(_events);
            _container.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
            _container.ComposeExportedValue<IAuthService>(new RalnoVanAppAuthenticationService());
            _container.ComposeExportedValue<IAppSettingsAccessor>(new MemorySettings { { "currentSelectedChannels", new List<string> { "1", "6", "36" } } });
            _container.ComposeExportedValue<ICaptureDiscoveryService>(_discovery);
            _container.ComposeExportedValue<IPcapReaderService>(new CaptureFileReader());
            _container.ComposeExportedValue<ISweepDataWindowService>(new SweepWindow());
        }

        public void Dispose()
        {
            ((IDisposable)_container.GetExportedValue<ISweepDeviceManager>()).Dispose();
            ((IDisposable)_container.GetExportedValue<IWsxDataModel>()).Dispose();
            _container.Dispose();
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

        private sealed class MemorySettings : Dictionary<string, object>, IAppSettingsAccessor
        {
            public T ReadDefaultSetting<T>(string key) => TryGetValue(key, out var value) ? (T)value : default(T);
            public void WriteDefaultSetting<T>(string key, T value) => this[key] = value;
        }

        internal sealed class CaptureFileReader : IPcapReaderService
        {
            public bool ItsInitializedFlag => true;
            public DateTime ItsPacketStartTime => DateTime.MinValue;
            public DateTime ItsPacketEndTime => DateTime.MinValue;
            public void SetDataSourceInfo(DataSourceInfo dataSourceInfo) { }
            public void ReadFile(string fileName) { }
            public void StopParsingFile() { }
        }

        internal sealed class SweepWindow : ISweepDataWindowService
        {
            public TimeSpan TimeFrame { get; set; }
            public void ClearProcessedSweepData() { }
            public void Reset() { }
            public void StartCollectLiveData() { }
            public void StopCollectLiveData() { }
            public void ClearElementCollections() { }
        }
    }
}
