using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.SweepDevice.Models;
using RalnoVan.Local.SweepDevice.Services;
using StickyEventAggregator = RalnoVan.Model.StickyEventAggregator;
using RalnoVan.Model.Interface;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.HidApi.Enumeration;
using RalnoVan.WiSpy.HidApi.Models;
using RalnoVan.WiSpy.HidApi.Services;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using Xunit;

namespace RalnoVan.Tests.Spectrum
{
	/// <summary>
	/// Live capture up to the sweep device manager: composed through MEF, it opens the sweep device
	/// store, the hidapi monitor finds the analyzer on the stand-in bus, and the raw reports the test
	/// hands the bus reach the manager's logger and its session.
	/// </summary>
	// Swaps the one hidapi library every HidDevice calls, as the other hidapi classes do.
	[Collection("hidapi bus")]
	public class SweepDeviceManagerTests : IDisposable
	{
		private const ushort Vid = 0x1DD5;
		private const int PacketPoints = 59; // points per input report of a generation 4 device

		private readonly IHidApi _previousHidApi = HidDevice.ItsHidApi;
		private readonly IStickyEventAggregator _previousEvents = ApplicationController.ItsInstance.ItsEventAggregator;
		private readonly StandInHidApi _bus = new StandInHidApi();
		private readonly CompositionContainer _container;
		private readonly SweepDeviceManager _manager;

		// The program's own filter and selector (059 SweepDeviceFilter, SweepDeviceSelector) have no
		// bodies in the first commit; the filter takes every device, the selector all but one port.
		[Export(typeof(IDeviceFilter))]
		public sealed class AcceptAll : IDeviceFilter
		{
			public bool CanAccept(DeviceIdentifier deviceIdentifier) => true;
		}

		[Export(typeof(IConfigurableDevicesSelector<ISweepDevice>))]
		public sealed class NotPort34 : IConfigurableDevicesSelector<ISweepDevice>
		{
			public IList<ISweepDevice> FilterConfigurableDevices(IEnumerable<ISweepDevice> devices) =>
				devices.Where(d => d.ItsDeviceIdentifier.ItsPath != "usb-3-4").ToList();
		}

		public SweepDeviceManagerTests()
		{
			HidDevice.ItsHidApi = _bus;
			var events = new StickyEventAggregator();
			ApplicationController.ItsInstance.ItsEventAggregator = events;
			_container = new CompositionContainer(new TypeCatalog(typeof(SweepDeviceManager), typeof(SweepDeviceServicesContainer),
				typeof(SweepDeviceStore), typeof(SweepDeviceConfigStrategy), typeof(HidApiDeviceMonitor), typeof(AcceptAll), typeof(NotPort34)));
			_container.ComposeExportedValue<IEventAggregator>(events);
			_manager = _container.GetExportedValue<SweepDeviceManager>();
		}

		public void Dispose()
		{
			_manager.Dispose();
			_container.Dispose();
			HidDevice.ItsHidApi = _previousHidApi;
			ApplicationController.ItsInstance.ItsEventAggregator = _previousEvents;
		}

		private static bool WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
			return condition();
		}

		private static void HandSweep(StandInHidApi.Device device, byte[] sweep)
		{
			for (int point = 0; point < sweep.Length; point += PacketPoints)
			{
				var report = new byte[WiSpySweepReport.ItsByteSize];
				report[0] = 1;
				report[1] = (byte)(point & 0xFF);
				report[2] = (byte)(point >> 8);
				sweep.Skip(point).Take(PacketPoints).ToArray().CopyTo(report, 5);
				device.InputReports.Add(report);
			}
		}

		private static byte[] Sweep(ISweepDevice device, int seed)
		{
			return Enumerable.Range(0, device.ItsDeviceConfig.ItsPointsPerSweep).Select(i => (byte)(seed + i % 40)).ToArray();
		}

		[Fact]
		public void SweepsOfAFoundAnalyzerReachTheManagersLoggerUntilItIsUnplugged()
		{
			var attached = _bus.Attach("usb-3-1", Vid, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");
			_manager.Start();

			Assert.True(WaitFor(() => _manager.ItsSweepLoggers.Count == 1));
			SweepLogger logger = _manager.ItsSweepLoggers.Single();
			Assert.Same(logger.ItsSweepDevice, _manager.ItsActiveSweepDevice);
			Assert.Equal(HardwareVersion.WiSpy24X, logger.ItsSweepDeviceSessionInfo.ItsHardwareVersion);

			HandSweep(attached, Sweep(logger.ItsSweepDevice, 100));
			HandSweep(attached, Sweep(logger.ItsSweepDevice, 150));

			Assert.True(WaitFor(() => logger.ItsSweepDeviceSessionInfo.ItsSweepCount == 2));
			Assert.True(logger.ItsSweepDeviceSessionInfo.ItsLiveFlag);

			_bus.Detach(attached);

			Assert.True(WaitFor(() => _manager.ItsSweepLoggers.Count == 0));
			Assert.False(logger.ItsRunningFlag);
			Assert.False(logger.ItsSweepDeviceSessionInfo.ItsLiveFlag);
			Assert.Null(_manager.ItsActiveSweepDevice);

			// xunit waits for the monitor's polling (an async void) to end, so it is stopped here.
			_manager.Dispose();
		}

		[Fact]
		public void AnAnalyzerTheSelectorDropsIsNotSetScanningAndLogsNoSweeps()
		{
			var dropped = _bus.Attach("usb-3-4", Vid, 0x2400, (ushort)Usage.VendorGeneric, "Dropped");
			_manager.Start();
			Assert.True(WaitFor(() => _manager.ItsSweepLoggers.Count == 1));
			SweepLogger logger = _manager.ItsSweepLoggers.Single();

			HandSweep(dropped, Sweep(logger.ItsSweepDevice, 10));
			Thread.Sleep(500);

			Assert.Empty(dropped.FeatureReportsReceived); // never configured nor started
			Assert.Equal(0, logger.ItsSweepDeviceSessionInfo.ItsSweepCount);
			_manager.Dispose();
		}

		[Fact]
		public void EachAnalyzerGetsASessionOfItsOwnAndOnlyItsOwnSweeps()
		{
			var first = _bus.Attach("usb-3-2", Vid, 0x2400, (ushort)Usage.VendorGeneric, "First");
			_bus.Attach("usb-3-3", Vid, 0x2400, (ushort)Usage.VendorGeneric, "Second");
			_manager.Start();
			Assert.True(WaitFor(() => _manager.ItsSweepLoggers.Count == 2));
			var loggers = _manager.ItsSweepLoggers;
			SweepLogger fed = loggers.Single(l => l.ItsSweepDevice.ItsDeviceIdentifier.ItsPath == "usb-3-2");
			SweepLogger idle = loggers.Single(l => l != fed);

			HandSweep(first, Sweep(fed.ItsSweepDevice, 10));

			Assert.True(WaitFor(() => fed.ItsSweepDeviceSessionInfo.ItsSweepCount == 1));
			Thread.Sleep(300);
			Assert.Equal(0, idle.ItsSweepDeviceSessionInfo.ItsSweepCount);
			Assert.NotEqual(fed.ItsSessionId, idle.ItsSessionId);

			_manager.Dispose();
			Assert.False(fed.ItsRunningFlag);
			Assert.False(idle.ItsRunningFlag);
		}
	}
}
