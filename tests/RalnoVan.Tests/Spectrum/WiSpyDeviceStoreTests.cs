using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.HidApi.Enumeration;
using RalnoVan.WiSpy.HidApi.Models;
using RalnoVan.WiSpy.HidApi.Services;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Services;
using Xunit;

namespace RalnoVan.Tests.Spectrum
{
	/// <summary>
	/// The WiSpy device store as the programs compose it through MEF: opening it starts the hidapi
	/// monitor, an analyzer on the stand-in HID bus becomes a connected device, closing lets it go.
	/// </summary>
	// Both classes swap the one hidapi library every HidDevice calls, so they do not run at once.
	[Collection("hidapi bus")]
	public class WiSpyDeviceStoreTests : IDisposable
	{
		private readonly IHidApi _previousHidApi = HidDevice.ItsHidApi;
		private readonly StandInHidApi _bus = new StandInHidApi();
		private readonly IWiSpyDeviceStore _store;

		[Export(typeof(IDeviceFilter))]
		public sealed class OnlyThe24X : IDeviceFilter
		{
			public bool CanAccept(DeviceIdentifier deviceIdentifier) => deviceIdentifier.ItsPid == 0x2400;
		}

		public WiSpyDeviceStoreTests()
		{
			HidDevice.ItsHidApi = _bus;
			var container = new CompositionContainer(new TypeCatalog(typeof(WiSpyDeviceStore), typeof(HidApiDeviceMonitor), typeof(OnlyThe24X)));
			container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
			_store = container.GetExportedValue<IWiSpyDeviceStore>();
		}

		public void Dispose()
		{
			_store.Close();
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
	}
}
