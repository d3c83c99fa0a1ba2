using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using Chanalyzer.Infrastructure;
using Ninject;
using RalnoVan.DataStoreConnection;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Local.SweepDevice.Models;
using RalnoVan.Local.SweepDevice.Services;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Events;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.Tests.Programs;
using RalnoVan.Tests.Spectrum;
using RalnoVan.View;
using RalnoVan.WiPry.Configs;
using RalnoVan.WiPry.LibUsb;
using RalnoVan.WiPry.Resources;
using RalnoVan.WiPry.Services;
using RalnoVan.WiSpy.HidApi.Models;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The parts of the Chanalyzer start that compile now, joined as the bootstrapper joins them: the
	/// opt-in synchronizer comes from the MEF catalog of IChanalyzerBootstrapper's assembly, with the
	/// event aggregator and a settings accessor composed in.
	/// </summary>
	[Collection("hidapi bus")]
	public class StartPartsTests
	{
		private sealed class MemorySettings : IAppSettingsAccessor
		{
			public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

			public T ReadDefaultSetting<T>(string key)
			{
				object value;
				return Values.TryGetValue(key, out value) ? (T)value : default(T);
			}

			public void WriteDefaultSetting<T>(string key, T value)
			{
				Values[key] = value;
			}
		}

		private static OptInStateSynchronizer Compose(MemorySettings settings)
		{
			// A TypeCatalog: an AssemblyCatalog over the library cannot be read under Mono (its WPF types do not load).
			var container = new CompositionContainer(new TypeCatalog(typeof(OptInStateSynchronizer)));
			container.ComposeExportedValue<IEventAggregator>(new StickyEventAggregator());
			container.ComposeExportedValue<IAppSettingsAccessor>(settings);
			return container.GetExportedValue<OptInStateSynchronizer>();
		}

		[Fact]
		public void OptInChoiceInTheSettingsFileWinsAndIsStored()
		{
			var settings = new MemorySettings();
			settings.Values[OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY] = false;
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "-optin.xml");
			File.WriteAllText(file, "<OptIn>true</OptIn>");
			try
			{
				OptInStateSynchronizer synchronizer = Compose(settings);
				synchronizer.Synchronize(file);

				Assert.True(synchronizer.ItsOptInFlag);
				Assert.Equal(true, settings.Values[OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY]);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void MissingOrUnreadableSettingsFileKeepsTheStoredChoice()
		{
			var settings = new MemorySettings();
			settings.Values[OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY] = true;
			string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + "-optin.xml");
			OptInStateSynchronizer synchronizer = Compose(settings);

			synchronizer.Synchronize(file);
			Assert.True(synchronizer.ItsOptInFlag);

			File.WriteAllText(file, "not xml");
			try
			{
				synchronizer.Synchronize(file);
				Assert.True(synchronizer.ItsOptInFlag);
				Assert.Equal(true, settings.Values[OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY]);
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void StickyPayloadWaitsForALateReaderUntilRemovedWhileEventsStillDeliver()
		{
			IStickyEventAggregator aggregator = new StickyEventAggregator();
			var states = new List<PlayerState>();
			aggregator.GetEvent<PlayerStateChangedEvent>().Subscribe(args => states.Add(args.ItsPlayerState), ThreadOption.PublisherThread, true);

			aggregator.PublishSticky<IList<string>>(new List<string> { "device-1" });
			aggregator.GetEvent<PlayerStateChangedEvent>().Publish(new CommandChangedEventArgs(PlayerState.Paused));

			Assert.Equal(new[] { "device-1" }, aggregator.GetStickyEvent<IList<string>>());
			Assert.Equal(PlayerState.Paused, Assert.Single(states));
			aggregator.RemoveSticky<IList<string>>();
			Assert.Null(aggregator.GetStickyEvent<IList<string>>());
		}

		private static bool WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 100 && !condition(); i++) Thread.Sleep(50);
			return condition();
		}

		/// <summary>
		/// The sweep device manager as the start composes it (the catalog of the bootstrapper's assemblies, less
		/// what Mono cannot load; the kernel's aggregator composed in and set on ApplicationController with the
		/// container's settings) finds a WiPry on the stand-in libusb through the program's own filter, selector
		/// and monitor (089 WiPryDeviceMonitor), the views are told the device is live (SweepDeviceInitializedEvent
		/// with its session), and the readings the test hands the device land in the kernel's "Sweep" data model;
		/// the main form's Save As copies the recording. The device answers to its vendor and product constants
		/// (089 WiPryConstants).
		/// </summary>
		[Fact]
		public void AWiPryFoundThroughTheProgramsFilterSweepsIntoTheKernelsSweepModel()
		{
			const byte Valid = WiPryConstants.HEADER_DEV2IOS_RESPONSE_VALID;
			IKernel kernel = ProgramKernel.Kernel;
			var model = (SweepDeviceDataModel)kernel.Get<IDataModel>("Sweep");
			string file = Path.Combine(Path.GetTempPath(), "wipry-" + Guid.NewGuid().ToString("N") + ".db");
			string saved = Path.ChangeExtension(file, ".wsx");
			var usb = new StandInLibUsb { Vid = WiPryConstants.USB_VENDOR_ID, Pid = WiPryConstants.USB_PRODUCT_ID };
			usb.InTransfers.Add(WiPryCaptureTests.Discover(0.5f, -120f));
			usb.InTransfers.Add(WiPryCaptureTests.Ack(Valid, 4));
			usb.InTransfers.Add(WiPryCaptureTests.Ack(Valid, 3));
			ILibUsb previousUsb = LibUsbApi.ItsLibUsb;
			IHidApi previousHid = HidDevice.ItsHidApi;
			IStickyEventAggregator previousEvents = ApplicationController.ItsInstance.ItsEventAggregator;
			IAppSettingsAccessor previousSettings = ApplicationController.ItsInstance.ItsAppSettingsAccessor;
			LibUsbApi.ItsLibUsb = usb;
			HidDevice.ItsHidApi = new StandInHidApi(); // the hidapi monitor polls an empty bus
			model.OpenDataModel(file);
			var catalog = new AggregateCatalog(new AssemblyCatalog(typeof(global::ChanalyzerBootstrapper).Assembly),
				new AssemblyCatalog(typeof(SweepDeviceManager).Assembly));
			ProgramStart.AvoidWpf(catalog);
			try
			{
				using (var container = new CompositionContainer(catalog))
				{
					container.ComposeExportedValue<IEventAggregator>(kernel.Get<IEventAggregator>());
					ApplicationController.ItsInstance.ItsEventAggregator = kernel.Get<IStickyEventAggregator>();
					ApplicationController.ItsInstance.ItsAppSettingsAccessor = container.GetExportedValue<IAppSettingsAccessor>();
					var manager = container.GetExportedValue<SweepDeviceManager>();
					var initialized = new List<ISessionInfo>();
					kernel.Get<IStickyEventAggregator>().GetEvent<SweepDeviceInitializedEvent>().Subscribe(args => initialized.Add(args.ItsSessionInfo), true);
					manager.Start();

					Assert.True(WaitFor(() => manager.ItsSweepLoggers.Count == 1));
					SweepLogger logger = manager.ItsSweepLoggers.Single();
					var device = Assert.IsType<WiPrySweepDevice>(logger.ItsSweepDevice);
					Assert.Equal(WiPryDeviceIdentifierStore.Clarity(), device.ItsDeviceIdentifier);
					Assert.True(WaitFor(() => device.ItsDeviceConfig != null));
					int points = device.ItsDeviceConfig.ItsPointsPerSweep;
					byte[] first = Enumerable.Range(0, points).Select(i => (byte)(60 + i % 30)).ToArray();
					byte[] second = Enumerable.Range(0, points).Select(i => (byte)(90 - i % 20)).ToArray();
					foreach (var part in first.Concat(second).Select((rssi, i) => new { rssi, i }).GroupBy(x => x.i / 100, x => x.rssi))
					{
						usb.InTransfers.Add(WiPryCaptureTests.Spectrum(part));
					}

					ISessionInfo session = logger.ItsSweepDeviceSessionInfo;
					Assert.True(WaitFor(() => initialized.Count == 1));
					Assert.Same(session, initialized[0]);
					Assert.True(WaitFor(() => model.GetDataElementCountForSession(session) == 2));
					var stored = model.GetDataElements(session).Cast<SweepDataElement>().ToList();
					Assert.Equal(first, stored[0].ItsPayload);
					Assert.Equal(second, stored[1].ItsPayload);
					manager.Dispose();
					Assert.True(model.SessionStore.Connection.SaveAs(saved)); // MainForm.SaveSessionToFile
					model.CloseDataModel();

					// Reopened, the saved recording holds the settings the device took in its handshake, and the
					// sweep-table export finds every reading in the amplitude table (slope and offset streamed).
					var reopened = new SweepDeviceDataModel(new StickyEventAggregator(), new RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore(new StickyEventAggregator(), new SqliteConnection()), new TimeSpanSynchronizer());
					Assert.True(reopened.OpenDataModel(saved));
					var recorded = (SweepDeviceSessionInfo)Assert.Single(reopened.GetAllISessionInfo());
					Assert.Equal(new[] { 2384000f, 800000f, points }, new[] { recorded.ItsStartingFrequencyKhz, recorded.ItsStepSizeHz, recorded.ItsReadingsPerSweep });
					Assert.Equal(first.Select(b => b * 0.5f - 120f), ((SweepDataElement)reopened.GetDataElements(recorded).First()).Amplitudes.Select(b => recorded.AmplitudeTable[b]));
					reopened.CloseDataModel();
				}
			}
			finally
			{
				LibUsbApi.ItsLibUsb = previousUsb;
				HidDevice.ItsHidApi = previousHid;
				ApplicationController.ItsInstance.ItsEventAggregator = previousEvents;
				ApplicationController.ItsInstance.ItsAppSettingsAccessor = previousSettings;
				model.CloseDataModel();
				File.Delete(file);
				File.Delete(saved);
			}
		}
	}
}
