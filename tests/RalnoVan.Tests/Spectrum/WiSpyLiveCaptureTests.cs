using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using RalnoVan.Infrastructure.Events;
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
	/// Live capture over hidapi: the monitor the program composes through MEF finds a device on the
	/// stand-in HID bus, the device is configured, and the raw input reports a test hands the bus
	/// come out as sweeps.
	/// </summary>
	// Both classes swap the one hidapi library every HidDevice calls, so they do not run at once.
	[Collection("hidapi bus")]
	public class WiSpyLiveCaptureTests : IDisposable
	{
		private const ushort Vid = 0x1DD5;
		private const ushort Pid = 0x2400; // 2.4 GHz analyzer, built as HardwareVersion.WiSpy24X
		private const int PacketPoints = 59; // points per input report of a generation 4 device

		private readonly IHidApi _previousHidApi = HidDevice.ItsHidApi;
		private readonly StandInHidApi _bus = new StandInHidApi();
		private readonly List<ISweepDevice> _added = new List<ISweepDevice>();
		private readonly List<ISweepDevice> _removed = new List<ISweepDevice>();
		private readonly HidApiDeviceMonitor _monitor;

		private sealed class AcceptAll : IDeviceFilter
		{
			public bool CanAccept(DeviceIdentifier deviceIdentifier) => true;
		}

		public WiSpyLiveCaptureTests()
		{
			HidDevice.ItsHidApi = _bus;

			// Composed through its MEF exports and importing constructor as ChanalyzerBootstrapper composes
			// it; a type catalog, since the one library's assembly catalog reaches WPF types Mono lacks.
			var container = new CompositionContainer(new TypeCatalog(typeof(HidApiDeviceMonitor)));
			container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
			_monitor = container.GetExportedValues<IDeviceMonitor<ISweepDevice>>().OfType<HidApiDeviceMonitor>().Single();
			_monitor.DeviceAddedEventHandler += (s, e) => _added.Add(e.ItsPayload);
			_monitor.DeviceRemovedEventHandler += (s, e) => _removed.Add(e.ItsPayload);
		}

		public void Dispose()
		{
			_monitor.Dispose();
			HidDevice.ItsHidApi = _previousHidApi;
		}

		private static byte[] Report(int firstPoint, IEnumerable<byte> amplitudes)
		{
			var report = new byte[WiSpySweepReport.ItsByteSize];
			report[0] = 1;
			report[1] = (byte)(firstPoint & 0xFF);
			report[2] = (byte)(firstPoint >> 8);
			amplitudes.ToArray().CopyTo(report, 5);
			return report;
		}

		private static IEnumerable<byte[]> Reports(byte[] sweep)
		{
			for (int point = 0; point < sweep.Length; point += PacketPoints)
			{
				yield return Report(point, sweep.Skip(point).Take(PacketPoints));
			}
		}

		private ISweepDevice FindDevice(out StandInHidApi.Device attached)
		{
			attached = _bus.Attach("usb-1-2", Vid, Pid, (ushort)Usage.VendorGeneric, " Analyzer ");
			_monitor.Enumerate(new AcceptAll());
			return Assert.Single(_added);
		}

		[Fact]
		public void RawReportsOfTheFoundDeviceBecomeSweeps()
		{
			var device = FindDevice(out var attached);
			Assert.Equal(HardwareVersion.WiSpy24X, device.ItsHardwareVersion);
			Assert.Equal("Analyzer", device.ItsDeviceIdentifier.ItsProductString);
			Assert.Same(device, Assert.Single(_monitor.ItsEnumeratedDevices));

			var sweeps = new BlockingCollection<SweepDataEventArgs>();
			device.StartScanningAsync(sweeps);
			int points = device.ItsDeviceConfig.ItsPointsPerSweep;
			var first = Enumerable.Range(0, points).Select(i => (byte)(100 + i % 50)).ToArray();
			var second = Enumerable.Range(0, points).Select(i => (byte)(200 - i % 30)).ToArray();
			foreach (var report in Reports(first).Concat(Reports(second)))
			{
				attached.InputReports.Add(report);
			}

			Assert.True(sweeps.TryTake(out var one, 5000));
			Assert.True(sweeps.TryTake(out var two, 5000));
			Assert.Equal(first, one.ItsSweepData.ItsPayload);
			Assert.Equal(second, two.ItsSweepData.ItsPayload);
			Assert.Equal(device.ItsDeviceIdentifier, one.ItsSweepData.ItsSweepDataSource);
			Assert.Same(device.ItsDeviceConfig, one.ItsDeviceConfig);

			// The device was configured before it swept: config command, then start-sweep command.
			Assert.Equal(2, attached.FeatureReportsReceived.Count);
			Assert.Equal((byte)WiSpyCommandEnum.Config, attached.FeatureReportsReceived[0][1]);
			Assert.Equal((byte)WiSpyCommandEnum.StartSweep, attached.FeatureReportsReceived[1][1]);
		}

		[Fact]
		public void AReportOutOfSequenceDropsThePartSweepAndTheNextWholeSweepComesThrough()
		{
			var device = FindDevice(out var attached);
			var sweeps = new BlockingCollection<SweepDataEventArgs>();
			device.StartScanningAsync(sweeps);
			int points = device.ItsDeviceConfig.ItsPointsPerSweep;
			var broken = Reports(Enumerable.Repeat((byte)9, points).ToArray()).ToList();
			broken.RemoveAt(1); // the second packet is lost
			var whole = Enumerable.Range(0, points).Select(i => (byte)(i + 1)).ToArray();

			foreach (var report in broken.Concat(Reports(whole)))
			{
				attached.InputReports.Add(report);
			}

			Assert.True(sweeps.TryTake(out var sweep, 5000));
			Assert.Equal(whole, sweep.ItsSweepData.ItsPayload);
			Assert.False(sweeps.TryTake(out _, 300));
		}

		[Fact]
		public void ADeviceHeldByAnotherProgramIsNotOpenedAndAnUnpluggedOneIsRemoved()
		{
			var held = _bus.Attach("usb-1-3", Vid, Pid, (ushort)Usage.VendorGeneric);
			held.HeldElsewhere = true;
			_bus.Attach("usb-1-4", Vid, Pid, (ushort)Usage.VendorMetrics + 7); // another usage: not an analyzer interface
			_monitor.Enumerate(new AcceptAll());
			Assert.Empty(_added);

			var device = FindDevice(out var attached);
			_bus.Detach(attached);
			_monitor.Enumerate(new AcceptAll());

			Assert.Same(device, Assert.Single(_removed));
			Assert.Empty(_monitor.ItsEnumeratedDevices);
		}

		/// <summary>
		/// The check whether another program holds a new device closes what it opened: the found device is open
		/// once, and not at all once the monitor stops.
		/// </summary>
		[Fact]
		public void AFoundDeviceIsOpenOnceAndClosedWhenTheMonitorStops()
		{
			FindDevice(out var attached);
			Assert.Equal(1, _bus.OpenHandles(attached));

			_monitor.Stop();
			Assert.Equal(0, _bus.OpenHandles(attached));
		}

		[Fact]
		public void AnAnalyzerOfUnknownModelGetsNoConfig()
		{
			var unknown = new DeviceIdentifier(0x1234, 0x0001, 0, "usb-9");

			Assert.Equal(HardwareVersion.NoHardware, unknown.ItsHardwareVersion);
			Assert.Null(unknown.ItsParameters);
			Assert.Throws<ApplicationException>(() => DeviceConfigFactory.GenerateDefaultConfig(unknown));
		}
	}
}
