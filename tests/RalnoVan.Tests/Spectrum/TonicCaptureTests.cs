using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;
using MonolithSweepDeviceStore = RalnoVan.Inssider.Services.SweepDevice.SweepDeviceStore;
using MonolithConfigStrategy = RalnoVan.Inssider.Services.SweepDeviceConfigStrategy;
using InssiderWiSpyDeviceConfigStrategy = RalnoVan.Inssider.Services.InssiderWiSpyDeviceConfigStrategy;
using ActiveDeviceWillSwapEvent = RalnoVan.Inssider.Events.ActiveDeviceWillSwapEvent;
using ActiveDeviceDidSwapEvent = RalnoVan.Inssider.Events.ActiveDeviceDidSwapEvent;
using SweepDataAvailableEvent = RalnoVan.WiSpy.Events.SweepDataAvailableEvent;
using ChannelBand = RalnoVan.WiFi.Core.Enums.ChannelBand;
using IDataStoreConnection = RalnoVan.Model.Interface.IDataStoreConnection;
using SweepDeviceSelector = RalnoVan.Local.SweepDevice.Models.SweepDeviceSelector;
using RalnoVan.Local.WiSpy.Services;
using RalnoVan.SweepDeviceSqlStore.Services;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.Tonic.SweepDevice;
using RalnoVan.Tonic.SweepDevice.Events;
using RalnoVan.Tonic.SweepDevice.Interfaces;
using RalnoVan.Tonic.SweepDevice.Services;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.HidApi.Enumeration;
using RalnoVan.WiSpy.HidApi.Models;
using RalnoVan.WiSpy.HidApi.Services;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Monolith.Windows;
using RalnoVan.Tests.Programs;
using RalnoVan.WiPry.Configs;
using RalnoVan.WiPry.LibUsb;
using RalnoVan.WiPry.Resources;
using Xunit;

namespace RalnoVan.Tests.Spectrum
{
	/// <summary>
	/// The Monolith's spectrum capture, composed through the parts' MEF exports: the Tonic store's
	/// monitor finds an analyzer on the stand-in HID bus, the Tonic manager activates it through the
	/// Wi-Spy config strategy, and its sweeps are logged by the sweep logger service into the 2.4 GHz
	/// session of the WSX recording; unplugged, it is deactivated.
	/// </summary>
	[Collection("hidapi bus")]
	public sealed class TonicCaptureTests : IDisposable
	{
		private const int PacketPoints = 59; // points per input report of a generation 4 device

		private readonly IHidApi _previousHidApi = HidDevice.ItsHidApi;
		private readonly StandInHidApi _bus = new StandInHidApi();
		private readonly CompositionContainer _container;

		// The Monolith's own filter (061 TonicWiSpyDeviceFilterProfile) is not built in the library (see
		// TheProgramsOwnFilterTakesOnlyItsPredefinedAnalyzers), so this test takes every device.
		[Export(typeof(IDeviceFilter))]
		public sealed class AcceptAll : IDeviceFilter
		{
			public bool CanAccept(DeviceIdentifier deviceIdentifier) => true;
		}

		public TonicCaptureTests()
		{
			HidDevice.ItsHidApi = _bus;
			_container = new CompositionContainer(new TypeCatalog(typeof(TonicSweepDeviceStore), typeof(TonicSweepDeviceManager),
				typeof(SweepLogger), typeof(WsxDataModel), typeof(SweepDeviceSQLiteStore), typeof(HidApiDeviceMonitor),
				typeof(WiSpyDeviceConfigStrategy), typeof(SweepDeviceSelector), typeof(AcceptAll)));
			_container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
			_container.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
		}

		public void Dispose()
		{
			_container.GetExportedValue<ISweepDeviceStore>().Close();
			((IDisposable)_container.GetExportedValue<ISweepDeviceManager>()).Dispose();
			((IDisposable)_container.GetExportedValue<IWsxDataModel>()).Dispose();
			_container.Dispose();
			HidDevice.ItsHidApi = _previousHidApi;
		}

		private static bool WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
			return condition();
		}

		[Fact]
		public void SweepsOfTheActivatedAnalyzerAreLoggedIntoItsBandsSession()
		{
			var events = _container.GetExportedValue<IEventAggregator>();
			var activated = new List<DeviceIdentifier>();
			var deactivated = new List<DeviceIdentifier>();
			events.GetEvent<TonicSweepDeviceActivatedEvent>().Subscribe(activated.Add);
			events.GetEvent<TonicSweepDeviceDeactivatedEvent>().Subscribe(deactivated.Add);
			var recording = _container.GetExportedValue<IWsxDataModel>();
			recording.Clear();
			var manager = _container.GetExportedValue<ISweepDeviceManager>();
			var attached = _bus.Attach("usb-5-1", 0x1DD5, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");

			_container.GetExportedValue<ISweepDeviceStore>().Open();

			Assert.True(WaitFor(() => activated.Count == 1));
			ISweepDevice device = manager.ItsCurrentSweepDevice;
			Assert.Equal(device.ItsDeviceIdentifier, activated.Single());
			ISessionInfo session = recording.GetAllSessions().Single();
			Assert.Equal(device.ItsDeviceConfig.ItsStartFreqKhz, session.ItsStartingFrequencyKhz);

			var sweep = Enumerable.Range(0, device.ItsDeviceConfig.ItsPointsPerSweep).Select(i => (byte)(90 + i % 30)).ToArray();
			for (int point = 0; point < sweep.Length; point += PacketPoints)
			{
				var report = new byte[WiSpySweepReport.ItsByteSize];
				report[0] = 1;
				report[1] = (byte)(point & 0xFF);
				report[2] = (byte)(point >> 8);
				sweep.Skip(point).Take(PacketPoints).ToArray().CopyTo(report, 5);
				attached.InputReports.Add(report);
			}

			Assert.True(WaitFor(() => recording.GetAllDataForSession(session).Any()));
			Assert.Equal(sweep, recording.GetAllDataForSession(session).Single().ItsPayload);

			_bus.Detach(attached);
			Assert.True(WaitFor(() => deactivated.Count == 1));
			Assert.Equal(device.ItsDeviceIdentifier, deactivated.Single());
			Assert.False(manager.HasActiveDevice());

			// xunit waits for the monitor's polling (an async void) to end, so it is stopped here.
			_container.GetExportedValue<ISweepDeviceStore>().Close();
		}

		/// <summary>
		/// InssiderPro's spectrum capture as its build composes it: the Tonic store and manager with its own parts, the
		/// Tonic selector profile and inSSIDer's Wi-Spy config strategy (042). The analyzer the monitor finds is swapped
		/// in: the swap is announced before and after the manager activates it.
		/// </summary>
		[Fact]
		public void InssiderProsStrategySwapsInTheFoundAnalyzerAndAnnouncesTheSwap()
		{
			// The Tonic profiles are built in both the Monolith's and InssiderPro's exe: InssiderPro's is taken.
			Type selector = typeof(InssiderWiSpyDeviceConfigStrategy).Assembly.GetType("RalnoVan.Local.WiSpy.Services.TonicWiSpyDeviceSelectorProfile", true);
			using (var container = new CompositionContainer(new TypeCatalog(typeof(TonicSweepDeviceStore), typeof(TonicSweepDeviceManager),
				typeof(SweepLogger), typeof(WsxDataModel), typeof(SweepDeviceSQLiteStore), typeof(HidApiDeviceMonitor),
				typeof(InssiderWiSpyDeviceConfigStrategy), selector, typeof(AcceptAll))))
			{
				var events = new EventAggregator();
				container.ComposeExportedValue<IEventAggregator>(events);
				container.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
				var swaps = new List<string>();
				events.GetEvent<ActiveDeviceWillSwapEvent>().Subscribe(d => swaps.Add("will " + d.ItsDeviceIdentifier.ItsPath));
				events.GetEvent<ActiveDeviceDidSwapEvent>().Subscribe(d => swaps.Add("did " + d.ItsDeviceIdentifier.ItsPath));
				var manager = container.GetExportedValue<ISweepDeviceManager>();
				_bus.Attach("usb-7-1", 0x1DD5, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");
				var store = container.GetExportedValue<ISweepDeviceStore>();

				store.Open();

				Assert.True(WaitFor(() => swaps.Count == 2));
				Assert.Equal(new[] { "will usb-7-1", "did usb-7-1" }, swaps);
				Assert.True(WaitFor(() => manager.ItsCurrentSweepDevice != null));
				Assert.Equal("usb-7-1", manager.ItsCurrentSweepDevice.ItsDeviceIdentifier.ItsPath);

				store.Close();
				((IDisposable)manager).Dispose();
				((IDisposable)container.GetExportedValue<IWsxDataModel>()).Dispose();
			}
		}

		/// <summary>
		/// The store the Monolith's module opens, from the program's own catalogs (the exe, then the library, as far as
		/// Mono reads them), opened as the module's Initialize opens it (Mono cannot load the module, whose composer field
		/// is of a WPF-laden type): its WiPry monitor finds a WiPry Clarity on the stand-in libusb through the
		/// program's own filter, and the analyzer is announced to the sweep device manager, which activates it, and to the
		/// status bar.
		/// </summary>
		[Fact]
		public void TheMonolithsStoreAnnouncesAWiPryOnTheUsbStandIn()
		{
			var usb = new StandInLibUsb { Vid = WiPryConstants.USB_VENDOR_ID, Pid = WiPryConstants.USB_PRODUCT_ID };
			usb.InTransfers.Add(WiPryCaptureTests.Discover(0.5f, -120f));
			usb.InTransfers.Add(WiPryCaptureTests.Ack(WiPryConstants.HEADER_DEV2IOS_RESPONSE_VALID, 4));
			usb.InTransfers.Add(WiPryCaptureTests.Ack(WiPryConstants.HEADER_DEV2IOS_RESPONSE_VALID, 3));
			ILibUsb previousUsb = LibUsbApi.ItsLibUsb;
			LibUsbApi.ItsLibUsb = usb;
			var catalog = ProgramStart.Catalog(typeof(MonolithAppInfo).Assembly);
			try
			{
				using (var program = new CompositionContainer(catalog))
				{
					program.ComposeExportedValue<IEventAggregator>(new EventAggregator());
					program.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
					var status = program.GetExportedValue<SweepDeviceStatusViewModel>();
					var manager = program.GetExportedValue<ISweepDeviceManager>();
					var store = program.GetExportedValue<ISweepDeviceStore>();

					store.Open();

					Assert.True(WaitFor(() => status.ItsHasSweepDeviceFlag));
					Assert.Equal(WiPryDeviceIdentifierStore.Clarity(), manager.ItsCurrentSweepDevice.ItsDeviceIdentifier);
					store.Close();
					((IDisposable)manager).Dispose();
					((IDisposable)program.GetExportedValue<IWsxDataModel>()).Dispose();
				}
			}
			finally
			{
				LibUsbApi.ItsLibUsb = previousUsb;
			}
		}

		/// <summary>
		/// The 042 store built with the Monolith (its SweepDeviceStore, with its config strategy and the Tonic selector
		/// profile, composed as in build/Monolith; the program's module opens the Tonic store): an analyzer found on the bus is activated and sweeps into the store, which publishes its
		/// sweeps; showing the 2.4 GHz band gives a Wi-Spy 2.4x the 2.4 GHz config, and leaving it its full-band
		/// config again.
		/// </summary>
		[Fact]
		public void TheMonolithsStoreActivatesAnAnalyzerPublishesItsSweepsAndKeepsItsConfigToTheShownBand()
		{
			// The Tonic profiles are built in both the Monolith's and InssiderPro's exe: the Monolith's is taken.
			Type selector = typeof(MonolithSweepDeviceStore).Assembly.GetType("RalnoVan.Local.WiSpy.Services.TonicWiSpyDeviceSelectorProfile", true);
			using (var container = new CompositionContainer(new TypeCatalog(typeof(MonolithSweepDeviceStore), typeof(MonolithConfigStrategy),
				typeof(HidApiDeviceMonitor), selector, typeof(AcceptAll))))
			{
				var events = new EventAggregator();
				container.ComposeExportedValue<IEventAggregator>(events);
				var activated = new List<ISweepDevice>();
				var sweeps = new List<SweepDataEventArgs>();
				events.GetEvent<SweepDeviceActivatedEvent>().Subscribe(activated.Add);
				events.GetEvent<SweepDataAvailableEvent>().Subscribe(sweeps.Add);
				var attached = _bus.Attach("usb-6-1", 0x1DD5, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");
				var store = container.GetExportedValue<RalnoVan.Inssider.Interfaces.ISweepDeviceStore>();

				store.Open();

				Assert.True(WaitFor(() => activated.Count == 1));
				ISweepDevice device = activated.Single();
				Assert.Equal(attached.Path, device.ItsDeviceIdentifier.ItsPath);
				for (int point = 0; point < device.ItsDeviceConfig.ItsPointsPerSweep; point += PacketPoints)
				{
					var report = new byte[WiSpySweepReport.ItsByteSize];
					report[0] = 1;
					report[1] = (byte)(point & 0xFF);
					report[2] = (byte)(point >> 8);
					attached.InputReports.Add(report);
				}
				Assert.True(WaitFor(() => sweeps.Count == 1));

				events.GetEvent<ChannelBandVisibilityEvent>().Publish(ChannelBand.WiFi2_4);
				Assert.Equal(DeviceConfigFactory.GenerateDefaultTwoGhzConfig(device.ItsDeviceIdentifier).ItsName, device.ItsDeviceConfig.ItsName);
				Assert.NotEqual(DeviceConfigFactory.GenerateDefaultConfig(device.ItsDeviceIdentifier).ItsName, device.ItsDeviceConfig.ItsName);
				events.GetEvent<ChannelBandVisibilityEvent>().Publish(ChannelBand.FiveGHz);
				Assert.Equal(DeviceConfigFactory.GenerateDefaultConfig(device.ItsDeviceIdentifier).ItsName, device.ItsDeviceConfig.ItsName);

				((IDisposable)store).Dispose();
			}
		}
	}
}
