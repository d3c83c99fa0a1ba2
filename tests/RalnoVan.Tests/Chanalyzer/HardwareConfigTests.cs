using System;
using RalnoVan.HardwareConfig;
using RalnoVan.Model.Interface;
using RalnoVan.Local.SweepDevice.Models;
using RalnoVan.Local.SweepDevice.Services;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.HidApi.Models;
using RalnoVan.WiSpy.Interfaces;
using Xunit;
using StickyEventAggregator = RalnoVan.Model.StickyEventAggregator;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The hardware configuration (026 HardwareConfigurationController over the active device of the
	/// 059 sweep device manager) and the config the main form builds from a device's capabilities.
	/// </summary>
	public class HardwareConfigTests : IDisposable
	{
		private readonly IStickyEventAggregator _previousEvents = ApplicationController.ItsInstance.ItsEventAggregator;

		// A manager whose one running logger holds the device, as after the device was found.
		private sealed class OneDeviceManager : SweepDeviceManager
		{
			public OneDeviceManager(ISweepDevice device) : base(null)
			{
				var logger = new SweepLogger();
				logger.Start(device, new SweepDeviceSessionInfo());
				_loggerDictionary[1] = logger;
				_activeSweepLoggerIndex = 0;
			}
		}

		public HardwareConfigTests()
		{
			ApplicationController.ItsInstance.ItsEventAggregator = new StickyEventAggregator();
		}

		public void Dispose()
		{
			ApplicationController.ItsInstance.ItsEventAggregator = _previousEvents;
		}

		[Fact]
		public void ControllerKeepsAMovedCentersSpanInsideTheBand()
		{
			var id = new DeviceIdentifier(0x1DD5, 0x2400, 0, "usb-1-2");
			var device = new HidApiWiSpyDevice(id, new HidDevice());
			device.ItsDeviceConfig = DeviceConfigFactory.CreateConfigFromPresetConfig(new PresetConfig(id, "lab", 2400, 2480, 320, 421.875f));
			var controller = new HardwareConfigurationController(new OneDeviceManager(device));

			controller.ItsDeviceConfig = device.ItsDeviceConfig;
			decimal span = controller.ItsSpanMhz;
			Assert.Equal(controller.ItsStartFrequencyMhz + span / 2, controller.ItsCenterFrequencyMhz);

			// The band ends at 2600 MHz: the center stops half a span below it.
			controller.SetNewCenterFrequencyMhz(2590m);

			Assert.Equal(2600m, controller.ItsStopFrequencyMhz);
			Assert.Equal(span, controller.ItsSpanMhz);
			Assert.Equal(2600m - span / 2, controller.ItsCenterFrequencyMhz);
		}

		[Fact]
		public void ConfigFromCapabilitiesStaysInTheBandsLimits()
		{
			IDeviceCapabilities capabilities = new Capabilities24X();

			IDeviceConfig config = capabilities.CreateDeviceConfig(2400, 2480);

			Assert.Equal(2400000f, config.ItsStartFreqKhz);
			Assert.InRange(config.ItsStopFreqKhz, 2479000f, 2480000f);
			Assert.InRange(config.ItsPointsPerSweep, (ushort)2, (ushort)256);
			Assert.InRange(config.ItsStepSizeHz, 26367u, 421051u);
			// 80 MHz over 255 steps is 313.7 kHz: the narrowest filter not below it is 337.5 kHz.
			Assert.Equal(337500u, config.ItsFilterBwHz);

			// A range past the band's top is cut at 2600 MHz; a device without capabilities gets none.
			Assert.InRange(capabilities.CreateDeviceConfig(2500, 2700).ItsStopFreqKhz, 2599000f, 2600000f);
			Assert.Null(((IDeviceCapabilities)null).CreateDeviceConfig(2400, 2480));
		}

		[Fact]
		public void FilterDelayIsOneOverTheBandwidth()
		{
			Assert.Equal(10f, WiPry.Helper.Utils.GetDelayMicroSecondForFilterBandwidth(100000f));
			Assert.Equal(1f, WiPry.Helper.Utils.GetDelayMicroSecondForFilterBandwidth(1000000f));
			Assert.Equal(0f, WiPry.Helper.Utils.GetDelayMicroSecondForFilterBandwidth(0f));
		}
	}
}
