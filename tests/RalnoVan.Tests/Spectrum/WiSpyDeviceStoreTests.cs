using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Office.Services;
using OfficeDeviceFilterProfile = RalnoVan.Inssider.Services.WiSpy.OfficeDeviceFilterProfile;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.HidApi.Enumeration;
using RalnoVan.WiSpy.HidApi.Models;
using RalnoVan.WiSpy.HidApi.Services;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.WiSpy.Services;
using Xunit;

namespace RalnoVan.Tests.Spectrum
{
	/// <summary>
	/// The WiSpy device store as the programs compose it through MEF: opening it starts the hidapi
	/// monitor, an analyzer on the stand-in HID bus becomes a connected device, closing lets it go.
	/// The Office edition's WiSpySweepDeviceManager listens to the same monitor.
	/// </summary>
	// Both classes swap the one hidapi library every HidDevice calls, so they do not run at once.
	[Collection("hidapi bus")]
	public class WiSpyDeviceStoreTests : IDisposable
	{
		private readonly IHidApi _previousHidApi = HidDevice.ItsHidApi;
		private readonly StandInHidApi _bus = new StandInHidApi();
		private readonly IWiSpyDeviceStore _store;
		private readonly EventAggregator _events = new EventAggregator();
		private readonly WiSpySweepDeviceManager _manager;

		[Export(typeof(IDeviceFilter))]
		public sealed class OnlyThe24X : IDeviceFilter
		{
			public bool CanAccept(DeviceIdentifier deviceIdentifier) => deviceIdentifier.ItsPid == 0x2400;
		}

		public WiSpyDeviceStoreTests()
		{
			HidDevice.ItsHidApi = _bus;
			var container = new CompositionContainer(new TypeCatalog(typeof(WiSpyDeviceStore), typeof(HidApiDeviceMonitor), typeof(OnlyThe24X), typeof(WiSpySweepDeviceManager)));
			container.ComposeExportedValue<IEventAggregator>(_events);
			_store = container.GetExportedValue<IWiSpyDeviceStore>();
			_manager = container.GetExportedValue<WiSpySweepDeviceManager>();
		}

		public void Dispose()
		{
			_store.Close();
			_manager.Dispose();
			HidDevice.ItsHidApi = _previousHidApi;
		}

		private static bool WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
			return condition();
		}

		[Fact]
		public void AnAnalyzerThePassesTheFilterIsConnectedWhileTheStoreIsOpen()
		{
			_bus.Attach("usb-2-1", 0x1DD5, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");
			_bus.Attach("usb-2-2", 0x1DD5, 0x0900, (ushort)Usage.VendorGeneric, "Other");
			Assert.Empty(_store.GetConnectedWispyDevices());

			_store.Open(null);

			Assert.True(_store.ItsOpenFlag);
			Assert.True(WaitFor(() => _store.GetConnectedWispyDevices().Count == 1));
			Assert.Equal(0x2400, _store.GetConnectedWispyDevices().Single().ItsDeviceIdentifier.ItsPid);

			_store.Close();

			Assert.False(_store.ItsOpenFlag);
			Assert.Empty(_store.GetConnectedWispyDevices());
		}

		/// <summary>
		/// Office's store with Office's own filter (042 OfficeDeviceFilterProfile, built in build/WinssiderOffice): every
		/// analyzer on the bus is connected, the filter refuses only the unit on its ignore list.
		/// </summary>
		[Fact]
		public void OfficesFilterTakesEveryAnalyzerButItsIgnoredUnit()
		{
			using (var container = new CompositionContainer(new TypeCatalog(typeof(WiSpyDeviceStore), typeof(HidApiDeviceMonitor), typeof(OfficeDeviceFilterProfile))))
			{
				container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
				var store = container.GetExportedValue<IWiSpyDeviceStore>();
				_bus.Attach("usb-4-1", 0x1DD5, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");
				_bus.Attach("usb-4-2", 0x1DD5, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");

				store.Open(null);

				Assert.True(WaitFor(() => store.GetConnectedWispyDevices().Count == 2));
				Assert.False(container.GetExportedValue<IDeviceFilter>().CanAccept(DeviceIdentifier.With24SerialNum("S01686", "4_F03D")));
				store.Close();
			}
		}

		private void PublishSweepOf(DeviceIdentifier device)
		{
			var config = DeviceConfigFactory.GenerateDefaultConfig(device);
			var sweep = new SweepData(Enumerable.Repeat((byte)40, config.ItsPointsPerSweep), device);
			_events.GetEvent<SweepDataAvailableEvent>().Publish(new SweepDataEventArgs(sweep, config));
		}

		[Fact]
		public void AnAttachedAnalyzerIsTheActiveDeviceOnceItsSweepsComeInUntilItIsRemoved()
		{
			var bus = _bus.Attach("usb-2-1", 0x1DD5, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");
			_store.Open(null);
			Assert.True(WaitFor(() => _manager.CollectAppCloseData()["Number of Connected Devices"] == "1"));
			var analyzer = _store.GetConnectedWispyDevices().Single().ItsDeviceIdentifier;

			// Attached is not active; a sweep of a device the monitor did not report makes nothing active.
			Assert.False(_manager.HasActiveDevice());
			PublishSweepOf(new DeviceIdentifier(0x1DD5, 0x2400, 0, "usb-9-9"));
			Assert.False(_manager.HasActiveDevice());

			PublishSweepOf(analyzer);
			Assert.True(_manager.HasActiveDevice());
			Assert.Equal(analyzer, _manager.ActiveDevice());

			_bus.Detach(bus);
			Assert.True(WaitFor(() => !_manager.HasActiveDevice()));
			Assert.Equal("0", _manager.CollectAppCloseData()["Number of Connected Devices"]);

			// The monitor polls in an async void Start, which the test waits for: it ends when the store closes.
			_store.Close();
		}
	}
}
