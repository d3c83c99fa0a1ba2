using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.SweepDevice.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Models;
using ChannelBand = RalnoVan.WiFi.Core.Enums.ChannelBand;
using Xunit;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// The status bar's sweep-device indicator as MEF joins its view model: it names the device the
	/// activation event reports and shows only while a device is attached and the data source is live;
	/// and the manager InssiderPro's main screen asks for the active device (042 SweepDeviceManager).
	/// </summary>
	public class SweepDeviceStatusTests
	{
		private static SweepDeviceStatusViewModel Compose(IEventAggregator events)
		{
			var container = new CompositionContainer(new TypeCatalog(typeof(SweepDeviceStatusViewModel)));
			container.ComposeExportedValue<IEventAggregator>(events);
			return container.GetExportedValue<SweepDeviceStatusViewModel>();
		}

		[Fact]
		public void AnActivatedDeviceIsNamedAndShownWhileLive()
		{
			var events = new EventAggregator();
			var status = Compose(events);
			Assert.False(status.ItsSweepDeviceStatusVisibilityFlag);

			events.GetEvent<TonicSweepDeviceActivatedEvent>().Publish(new DeviceIdentifier { ItsHardwareVersion = HardwareVersion.WiSpyLucid });
			Assert.Equal("WiSpy Lucid", status.ItsSweepDeviceName);
			Assert.True(status.ItsSweepDeviceStatusVisibilityFlag);

			events.GetEvent<LiveStatusChangedEvent>().Publish(false);
			Assert.False(status.ItsSweepDeviceStatusVisibilityFlag);

			events.GetEvent<LiveStatusChangedEvent>().Publish(true);
			events.GetEvent<TonicSweepDeviceDeactivatedEvent>().Publish(new DeviceIdentifier());
			Assert.False(status.ItsSweepDeviceStatusVisibilityFlag);
		}

		[Fact]
		public void OtherModelsShowAsDbxAndOnlyTheSixGhzBandIsLabelledSo()
		{
			var events = new EventAggregator();
			var status = Compose(events);

			events.GetEvent<TonicSweepDeviceActivatedEvent>().Publish(new DeviceIdentifier { ItsHardwareVersion = HardwareVersion.WiSpyDBx3 });
			Assert.Equal("Wi-Spy DBx", status.ItsSweepDeviceName);

			events.GetEvent<ChannelBandChangedEvent>().Publish(ChannelBand.FiveAndSixGhz);
			Assert.Equal("6 GHz", status.ItsChannelBand);
			events.GetEvent<ChannelBandChangedEvent>().Publish(ChannelBand.FiveGHz);
			Assert.Equal("Dual Band", status.ItsChannelBand);
		}

		/// <summary>
		/// The channels page (066 ChannelsPageWaterfallViewModel) shows one subplot: the 2.4/5 GHz airtime from the
		/// start, the waterfall once a sweep device is attached while live, and the 6 GHz pair on that band.
		/// </summary>
		[Fact]
		public void TheChannelsPageShowsTheAirtimeAtStartAndTheWaterfallOnceADeviceIsLive()
		{
			var events = new EventAggregator();
			var container = new CompositionContainer(new TypeCatalog(typeof(ChannelsPageWaterfallViewModel)));
			container.ComposeExportedValue<IEventAggregator>(events);
			container.ComposeExportedValue(new ScanningStateModel(events));
			var page = container.GetExportedValue<ChannelsPageWaterfallViewModel>();
			bool[] Shown() => new[] { page.ItsTwoFiveGhzAirtimeViewVisibilityFlag, page.ItsTwoFiveGhzWaterfallViewVisibilityFlag,
				page.ItsSixGhzAirtimeViewVisibilityFlag, page.ItsSixGhzWaterfallViewVisibilityFlag };
			Assert.Equal(new[] { true, false, false, false }, Shown());

			events.GetEvent<LiveStatusChangedEvent>().Publish(true);
			events.GetEvent<SweepDeviceStateChangedEvent>().Publish(true);
			Assert.Equal(new[] { false, true, false, false }, Shown());

			events.GetEvent<ChannelBandChangedEvent>().Publish(ChannelBand.SixGHz);
			Assert.Equal(new[] { false, false, false, true }, Shown());
		}

		[Fact]
		public void ADeviceIsActiveOnceItsSweepsArrive()
		{
			var events = new EventAggregator();
			var container = new CompositionContainer(new TypeCatalog(typeof(SweepDeviceManager)));
			container.ComposeExportedValue<IEventAggregator>(events);
			var manager = container.GetExportedValue<ISweepDeviceManager>();
			Assert.False(manager.HasActiveDevice());

			var config = DeviceConfigFactory.GenerateDefaultConfig(new DeviceIdentifier(0x1DD5, 0x2400, 0, "usb-1-2"));
			var sweep = new SweepData(Enumerable.Repeat((byte)40, config.ItsPointsPerSweep), config.ItsDeviceIdentifier);
			events.GetEvent<SweepDataAvailableEvent>().Publish(new SweepDataEventArgs(sweep, config));

			Assert.True(manager.HasActiveDevice());
			Assert.Equal(config.ItsDeviceIdentifier, manager.ActiveDevice());
		}
	}
}
