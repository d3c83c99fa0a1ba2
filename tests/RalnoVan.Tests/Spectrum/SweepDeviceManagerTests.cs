using System;
using System.Collections.Generic;
using System.IO;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading;
using Ninject;
using Ninject.Modules;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.SweepDevice.Interface;
using RalnoVan.Local.SweepDevice.Models;
using RalnoVan.Local.SweepDevice.Services;
using StickyEventAggregator = RalnoVan.Model.StickyEventAggregator;
using TimeSpanSynchronizer = RalnoVan.Model.TimeSpanSynchronizer;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.WiPry.Configs;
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
	/// hands the bus reach the manager's logger, its session and the sweep data model (070) that the
	/// program's kernel injects into each logger, stored in the data model's SQLite file.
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
		private readonly string _dataFile = Path.Combine(Path.GetTempPath(), "sweeps-" + Guid.NewGuid().ToString("N") + ".db");
		private readonly SweepDeviceDataModel _dataModel;

		// The program's own filter (059 SweepDeviceFilter) takes only its predefined identifiers, of which no
		// analyzer on the stand-in hidapi bus can be captured (see the last test), so these tests take every device;
		// their selector takes all but one port.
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
			// The program's kernel is one for the process: its "Sweep" data model (VisualizationModule's, one
			// for the process) records each test into a file of its own.
			_dataModel = (SweepDeviceDataModel)RalnoVan.Tests.Chanalyzer.ProgramKernel.Kernel.Get<IDataModel>("Sweep");
			_dataModel.OpenDataModel(_dataFile);
			_container = new CompositionContainer(new TypeCatalog(typeof(SweepDeviceManager), typeof(SweepDeviceServicesContainer),
				typeof(SweepDeviceStore), typeof(SweepDeviceConfigStrategy), typeof(HidApiDeviceMonitor), typeof(AcceptAll), typeof(NotPort34)));
			_container.ComposeExportedValue<IEventAggregator>(events);
			_manager = _container.GetExportedValue<SweepDeviceManager>();
		}

		public void Dispose()
		{
			_manager.Dispose();
			_container.Dispose();
			_dataModel.CloseDataModel();
			File.Delete(_dataFile);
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
		public void TheMainFormsOlderNamesReadAndDriveTheManagersAnalyzer()
		{
			_bus.Attach("usb-3-1", Vid, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");
			_manager.Start();
			Assert.True(WaitFor(() => _manager.ItsSweepLoggers.Count == 1));

			Assert.Equal(1, _manager.NumberOfDevicesConnected);
			Assert.Same(_manager.ItsActiveSweepDevice, _manager.ActiveDevice);
			Assert.True(_manager.IsAcquiring);
			Assert.Equal(1, _manager.DeviceCounts.Values.Single());

			// A config built for the active hardware fits it; the manager applies it to that device.
			IDeviceConfig config = _manager.ActiveDevice.Identifier.CreateConfig(2400f, 2480f);
			Assert.True(config.Supports(_manager.ActiveDevice.DeviceIdentifier));
			config.Name = "user range";
			_manager.SetActiveDevice(config, null);
			Assert.Same(config, _manager.ActiveDevice.PrimaryConfig);
			Assert.Equal("user range", _manager.ActiveDevice.DeviceConfig.DeviceKey);

			// Going to sleep stops the logger, waking starts it again on the same device and session.
			SweepLogger logger = _manager.ItsSweepLoggers.Single();
			_manager.Suspend();
			Assert.False(_manager.IsAcquiring);
			_manager.Resume();
			Assert.True(_manager.IsAcquiring);
			Assert.Same(logger, _manager.ItsSweepLoggers.Single());

			_manager.CaptureSessionClosed();
			Assert.NotNull(logger.ItsSweepDeviceSessionInfo.ItsEndTime);
			_manager.Dispose();
		}

		[Fact]
		public void SweepsOfAFoundAnalyzerAreStoredInItsSessionOfTheSweepDataModel()
		{
			var attached = _bus.Attach("usb-3-1", Vid, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");
			_manager.Start();
			Assert.True(WaitFor(() => _manager.ItsSweepLoggers.Count == 1));
			SweepLogger logger = _manager.ItsSweepLoggers.Single();
			Assert.Same(_dataModel, logger.ItsDataModel);

			byte[] first = Sweep(logger.ItsSweepDevice, 100), second = Sweep(logger.ItsSweepDevice, 150);
			HandSweep(attached, first);
			HandSweep(attached, second);

			ISessionInfo session = logger.ItsSweepDeviceSessionInfo;
			Assert.True(WaitFor(() => _dataModel.GetDataElementCountForSession(session) == 2), "stored: " + _dataModel.GetDataElementCountForSession(session) + ", counted: " + session.ItsSweepCount);
			var stored = _dataModel.GetDataElements(session).Cast<SweepDataElement>().ToList();
			Assert.Equal(first, stored[0].ItsPayload);
			Assert.Equal(second, stored[1].ItsPayload);

			// The model reads the session back from its store, with the device's hardware version.
			var known = (SweepDeviceSessionInfo)_dataModel.GetAllSessionsDictionary()[session.ItsKey];
			Assert.Equal(HardwareVersion.WiSpy24X, known.ItsHardwareVersion);

			_bus.Detach(attached);
			Assert.True(WaitFor(() => _manager.ItsSweepLoggers.Count == 0));
			// Finalizing on unplug takes the count and span of the session from the store.
			ISessionInfo mapped = _dataModel.ItsSessionMap.First(s => s.ItsKey == session.ItsKey);
			Assert.False(mapped.ItsLiveFlag);
			Assert.Equal(2, mapped.ItsSweepCount);
			_manager.Dispose();
		}

		[Fact]
		public void ARecordingOfALiveSessionReopensWithItsSweepConfigurationAndExportsItsSweeps()
		{
			var attached = _bus.Attach("usb-3-1", Vid, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");
			_manager.Start();
			Assert.True(WaitFor(() => _manager.ItsSweepLoggers.Count == 1));
			SweepLogger logger = _manager.ItsSweepLoggers.Single();
			SweepDeviceSessionInfo live = logger.ItsSweepDeviceSessionInfo;
			byte[] sweep = Sweep(logger.ItsSweepDevice, 150);
			HandSweep(attached, sweep);
			Assert.True(WaitFor(() => _dataModel.GetDataElementCountForSession(live) == 1));
			_manager.Dispose();
			_dataModel.CloseDataModel();

			var events = new StickyEventAggregator();
			var reopened = new SweepDeviceDataModel(events, new RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore(events, new SqliteConnection()), new TimeSpanSynchronizer());
			Assert.True(reopened.OpenDataModel(_dataFile));
			var recorded = (SweepDeviceSessionInfo)Assert.Single(reopened.GetAllISessionInfo());
			IDeviceConfig config = logger.ItsSweepDevice.ItsDeviceConfig;
			Assert.Equal(config.ItsStartFreqKhz, recorded.ItsStartingFrequencyKhz);
			Assert.Equal(config.ItsStepSizeHz, recorded.ItsStepSizeHz);
			Assert.Equal(config.ItsPointsPerSweep, recorded.ItsReadingsPerSweep);
			Assert.Equal(live.ItsFrequencyRange, recorded.ItsFrequencyRange);
			Assert.Equal(live.AmplitudeTable, recorded.AmplitudeTable);
			// The sweep-table export looks every reading up in the session's amplitude table.
			var stored = (SweepDataElement)Assert.Single(reopened.GetDataElements(recorded));
			Assert.Equal(sweep.Select(b => live.AmplitudeTable[b]), stored.Amplitudes.Select(b => recorded.AmplitudeTable[b]));
			reopened.CloseDataModel();
		}

		[Fact]
		public void ASessionDeletedAsTheSessionManagerDeletesItLeavesTheSessionListAndTheStore()
		{
			var attached = _bus.Attach("usb-3-1", Vid, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");
			_manager.Start();
			Assert.True(WaitFor(() => _manager.ItsSweepLoggers.Count == 1));
			int key = _manager.ItsSweepLoggers.Single().ItsSessionId;
			_bus.Detach(attached);
			Assert.True(WaitFor(() => _manager.ItsSweepLoggers.Count == 0));

			_dataModel.DeleteSession(_dataModel.GetAllSessionsDictionary()[key]);

			Assert.DoesNotContain(key, _dataModel.GetAllSessionsDictionary().Keys);
			Assert.DoesNotContain(_dataModel.ItsSessionMap, s => s.ItsKey == key);
			_manager.Dispose();
		}

		[Fact]
		public void ASessionRenamedAsTheMainFormRenamesItReopensUnderItsNewName()
		{
			_bus.Attach("usb-3-1", Vid, 0x2400, (ushort)Usage.VendorGeneric, "Analyzer");
			_manager.Start();
			Assert.True(WaitFor(() => _manager.ItsSweepLoggers.Count == 1));
			var session = (SweepDeviceSessionInfo)_dataModel.ItsSessionMap.First(s => s.ItsKey == _manager.ItsSweepLoggers.Single().ItsSessionId);
			session.ItsSessionName = "kitchen";
			IDataModel model = _dataModel;
			model.UpdateSessionInfo(session);
			_manager.Dispose();
			_dataModel.CloseDataModel();

			var events = new StickyEventAggregator();
			var reopened = new SweepDeviceDataModel(events, new RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore(events, new SqliteConnection()), new TimeSpanSynchronizer());
			Assert.True(reopened.OpenDataModel(_dataFile));
			Assert.Equal("kitchen", Assert.Single(reopened.GetAllISessionInfo()).SessionName);
			reopened.CloseDataModel();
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
		[Fact]
		public void PlayingASessionActivatesItsAnalyzerAndAClearedListComesBackOnARescan()
		{
			_bus.Attach("usb-3-2", Vid, 0x2400, (ushort)Usage.VendorGeneric, "First");
			_bus.Attach("usb-3-3", Vid, 0x2400, (ushort)Usage.VendorGeneric, "Second");
			_manager.Start();
			Assert.True(WaitFor(() => _manager.ItsSweepLoggers.Count == 2));
			Assert.NotEmpty(_manager.DeviceLibrary.DeviceConfigs);

			// The main form plays a session: the analyzer that recorded it becomes the active one.
			foreach (SweepLogger logger in _manager.ItsSweepLoggers)
			{
				ISessionInfo session = logger.ItsSweepDeviceSessionInfo;
				Assert.True(session.HasSweepDevices);
				_manager.SetDevices(session.Devices);
				Assert.Same(logger.ItsSweepDevice, _manager.ActiveDevice);
			}

			// Resetting the analyzer drops the list and stops the loggers; a rescan lists what the
			// monitor still finds, each under a new session.
			var before = _manager.ItsSweepLoggers;
			_manager.Clear();
			Assert.Equal(0, _manager.DeviceCount);
			Assert.Null(_manager.ActiveDevice);
			Assert.All(before, logger => Assert.False(logger.ItsRunningFlag));

			_manager.RescanDevices();
			Assert.Equal(2, _manager.DeviceCount);
			Assert.Equal(2, _manager.ItsSweepLoggers.Count);
			Assert.Empty(_manager.ItsSweepLoggers.Select(l => l.ItsSessionId).Intersect(before.Select(l => l.ItsSessionId)));
			_manager.Dispose();
		}

		/// <summary>
		/// The program's own parts, composed as the bootstrapper composes them (059 SweepDeviceFilter and
		/// SweepDeviceSelector in the catalog, the event aggregator of 001 EventAndSettingsModule): the filter takes its
		/// predefined identifiers only, so an analyzer on the bus that is not among them is refused. Of those
		/// identifiers the six Wi-Spy are hidden lookups (opaque numbers) that no hardware table knows, so no analyzer
		/// on the stand-in hidapi bus both passes this filter and can be captured; the WiPry is captured through it on
		/// libusb (Chanalyzer/StartPartsTests).
		/// </summary>
		[Fact]
		public void TheProgramsOwnFilterTakesOnlyItsPredefinedAnalyzers()
		{
			var kernel = new StandardKernel();
			kernel.Load(new INinjectModule[] { new EventAndSettingsModule() });
			using (var container = new CompositionContainer(new TypeCatalog(typeof(SweepDeviceServicesContainer), typeof(SweepDeviceStore),
				typeof(SweepDeviceConfigStrategy), typeof(HidApiDeviceMonitor), typeof(SweepDeviceFilter), typeof(SweepDeviceSelector))))
			{
				container.ComposeExportedValue(kernel.Get<IEventAggregator>());
				var services = container.GetExportedValue<ISweepDeviceServicesContainer>();
				Assert.IsType<SweepDeviceSelector>(services.ItsDevicesSelector);
				Assert.True(services.ItsDeviceFilter.CanAccept(WiPryDeviceIdentifierStore.Clarity()));
				Assert.True(services.ItsDeviceFilter.CanAccept(DeviceIdentifierStore.DBx()));

				_bus.Attach("usb-3-1", Vid, 0x2400, (ushort)Usage.VendorGeneric, "Not listed");
				HidApiDeviceMonitor monitor = services.ItsDeviceMonitors.OfType<HidApiDeviceMonitor>().Single();
				monitor.Enumerate(services.ItsDeviceFilter);
				Assert.Empty(monitor.ItsEnumeratedDevices);
			}
		}
	}
}
