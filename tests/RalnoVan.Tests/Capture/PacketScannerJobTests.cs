using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Threading;
using CyrobexCapture;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Capture.Backend.Services;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Provisioning.Models;
using RalnoVan.Tests.Programs;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Services;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Services;
using Xunit;
using Zeroconf;
using IDataStoreConnection = RalnoVan.Model.Interface.IDataStoreConnection;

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
                typeof(WiFiCollectionsService), typeof(TrimService), typeof(OuiFileVendorGenerator));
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

    /// <summary>
    /// The live packet scan as InssiderPro and the Monolith compose it behind their sign-in gates (the exe and the library
    /// as far as Mono reads them; no view is made): their WLAN Pi Go discovery (029) finds the capture device announced on
    /// the network, the capture service stand-in (stubs/CyrobexCapture) playing a capture the test writes with the
    /// program's pcap writer; the scanner controller scans the channels of the stored selection (with none stored, every
    /// channel the panel shows selected), then those the channels selection panel adds, and what the device hears on them
    /// fills the Wi-Fi collections.
    /// </summary>
    public sealed class ProgramPacketScanTests : IDisposable
    {
        private readonly IEventAggregator _events = new EventAggregator();
        private readonly WiFi.WiFiAnalyticsJobTests.MemorySettings _settings = new WiFi.WiFiAnalyticsJobTests.MemorySettings { { "currentSelectedChannels", new List<string> { "1", "6" } } };
        private readonly string _file = Path.Combine(Path.GetTempPath(), "wlanpigo-" + Guid.NewGuid().ToString("N") + ".pcap");
        private CompositionContainer _container;

        public void Dispose()
        {
            if (_container != null)
            {
                foreach (ICaptureDevice device in ((CaptureHandler)_container.GetExportedValue<ICaptureHandler>()).ItsCaptureDevices.Values.ToList())
                {
                    device.Disconnect();
                }
                WiFi.ScannerControllerJobTests.Release(_container);
            }
            CaptureServiceClient.CaptureFile = null;
            ZeroconfResolver.ForgetAll();
            File.Delete(_file);
        }

        [Theory]
        [InlineData("InssiderPro")]
        [InlineData("Monolith")]
        public void TheProgramFindsTheCaptureDeviceAndScansTheSelectedChannelsIntoTheCollections(string program)
        {
            var collections = Start(program);

            Assert.True(WaitFor(() => Ssids(collections).Contains("One") && Ssids(collections).Contains("Six")));
            Assert.DoesNotContain("Eleven", Ssids(collections));
            Assert.DoesNotContain("ThirtySix", Ssids(collections));

            var panel = _container.GetExportedValue<ChannelsSelectionViewModel>();
            _events.GetEvent<ChannelsSelectionViewRequestEvent>().Publish(EventArgs.Empty);
            Assert.True(panel.ItsShowChannelsSelectionViewFlag);
            Assert.Equal(new uint[] { 1, 6, 11 }, panel.ItsTwoFourGHzButton.ItsChannels);
            Assert.True(panel.ItsTwoFourGHzButton.ItsSelectedFlag);
            Assert.False(panel.ItsFiveGHzButton.ItsSelectedFlag);
            Assert.False(panel.ItsSixGHzButton.ItsSupportedFlag);

            panel.ItsSelectBandCommand.Execute(panel.ItsFiveGHzButton);

            Assert.Equal(new[] { "1", "6", "11", "36" }, (List<string>)_settings["currentSelectedChannels"]);
            Assert.True(WaitFor(() => Ssids(collections).Contains("ThirtySix") && Ssids(collections).Contains("Eleven")));
        }

        /// <summary>
        /// A new user (no channels stored): the panel shows every band the device supports selected, and the scan covers
        /// them, so the networks of every channel of the capture arrive.
        /// </summary>
        [Theory]
        [InlineData("InssiderPro")]
        [InlineData("Monolith")]
        public void OnAFirstRunTheProgramScansTheChannelsThePanelShowsSelected(string program)
        {
            _settings.Remove("currentSelectedChannels");

            var collections = Start(program);

            Assert.True(WaitFor(() => new[] { "One", "Six", "Eleven", "ThirtySix" }.All(Ssids(collections).Contains)));
            var panel = _container.GetExportedValue<ChannelsSelectionViewModel>();
            Assert.True(panel.ItsTwoFourGHzButton.ItsSelectedFlag && panel.ItsFiveGHzButton.ItsSelectedFlag);
        }

        /// <summary>
        /// The WLAN Pi Go announced on this machine plays a capture of one network on each of channels 1, 6, 11 and 36;
        /// the program's container is made and its scanner controller started.
        /// </summary>
        private IWiFiCollections Start(string program)
        {
            var frames = new[] { Beacon(1, 0x01, "One"), Beacon(6, 0x06, "Six"), Beacon(11, 0x0B, "Eleven"), Beacon(36, 0x24, "ThirtySix") };
            Assert.True(new RalnoVan.WiFiAnalytics.Services.PcapWriterService(_events, new BssidOnlyCollections()).WritePacketCaptureFile(frames, _file));
            CaptureServiceClient.CaptureFile = _file;
            var service = new Service { Name = "wlanpigo._cyrobex_capture._tcp.local.", ServiceName = "_cyrobex_capture._tcp.local.", Port = 8080 };
            ZeroconfResolver.Announce(new ZeroconfHost { Id = "wlanpigo", IPAddress = "127.0.0.1", Services = new Dictionary<string, IService> { { service.ServiceName, service } } });
            _container = Compose(program == "InssiderPro" ? typeof(RalnoVan.InssiderPro.ProAppInfo).Assembly : typeof(RalnoVan.Monolith.Windows.MonolithAppInfo).Assembly);
            var collections = _container.GetExportedValue<IWiFiCollections>();
            _container.GetExportedValue<IScannerController>();
            return collections;
        }

        /// <summary>
        /// The program's catalogs as its bootstrapper adds them (its exe, then the library), less what Mono cannot read,
        /// with the values it composes; the settings are kept in memory here.
        /// </summary>
        private CompositionContainer Compose(Assembly exe)
        {
            var catalog = ProgramStart.Catalog(exe);
            ProgramStart.LeaveOut(catalog, typeof(IAppSettingsAccessor));
            // Thread-safe: the capture discovery's timer resolves 027 AdapterRankProviderService's lazy logger import while
            // the test goes on composing.
            var container = new CompositionContainer(catalog, true);
            container.ComposeExportedValue(_events);
            container.ComposeExportedValue<IAppSettingsAccessor>(_settings);
            container.ComposeExportedValue(new User());
            container.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
            if (exe == typeof(RalnoVan.Monolith.Windows.MonolithAppInfo).Assembly)
            {
                // The Monolith's sign-in service (025) names WPF types Mono cannot read, so it is made as its part would be.
                container.ComposeExportedValue<RalnoVan.Tonic.Common.Interfaces.IAuthService>(new RalnoVan.Monolith.Windows.Services.RalnoVanAppAuthenticationService());
            }
            return container;
        }

        private static PacketMetaData Beacon(uint channel, byte last, string ssid)
        {
            byte[] frame = CaptureFrames.Beacon(last, ssid);
            return new PacketMetaData { Timestamp = new DateTime(2026, 3, 4, 5, 6, 7).AddMilliseconds(10 * last), ChannelNumber = channel, Rssi = -50, Noise = -95, Payload = frame, PacketLength = frame.Length };
        }

        private static List<string> Ssids(IWiFiCollections collections)
        {
            return collections.ItsBssidCollection.Values.Select(bssid => bssid.ItsSsid).ToList();
        }

        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 300 && !condition(); i++) Thread.Sleep(50);
            return condition();
        }
    }
}
