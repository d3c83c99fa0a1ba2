using System;
using System.IO;
using System.Linq;
using Ninject;
using Ninject.Modules;
using RalnoVan.DataStoreConnection;
using RalnoVan.Local.Wifi;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.Player;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.WifiDataStore;
using Xunit;
using ActiveSweepDevice = RalnoVan.Chrome.Constants;
using LocalConstants = global::Chanalyzer.LocalConstants;
using PersistenceType = global::Chanalyzer.PersistenceType;
using ProgramSettings = global::Chanalyzer.Properties.Settings;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The program's data path as its bootstrapper joins it: 001 EventAndSettingsModule, 026
	/// VisualizationModule (the sweep-device model) and AppBindingsModule's data bindings, made here as
	/// that module makes them, under its keys (the module itself names WPF types Mono cannot load). The
	/// main form resolves the Wi-Fi store, model and window and the sweep store by its names, and
	/// handing out a model through DataModelProvider (the form's start and its model switch) sets the
	/// windows that playback and the sweep-table export (DataElementRepository) read.
	/// </summary>
	public sealed class DataPathTests : IDisposable
	{
		private static readonly DateTime T0 = new DateTime(2026, 3, 1, 9, 0, 0);

		private readonly string _folder = Path.Combine(Path.GetTempPath(), "datapath-" + Guid.NewGuid().ToString("N"));
		private readonly SqliteConnection _connection;
		private readonly IKernel _kernel = new StandardKernel();

		public DataPathTests()
		{
			_connection = new SqliteConnection { ItsLiveDataPath = Path.Combine(_folder, "wifi.db") };
			_kernel.Load(new INinjectModule[] { new EventAndSettingsModule() });
			_kernel.Load(new INinjectModule[] { new VisualizationModule() });

			// AppBindingsModule's data-path bindings, by its keys.
			_kernel.Bind<DataModelProvider>().To<DataModelProvider>().InSingletonScope();
			_kernel.Bind<IDataModel>().To<WifiDataModel>().InSingletonScope().Named(ProgramSettings.Default.DataStoreType);
			_kernel.Bind<IDataWindow>().To<DataWindow>().InSingletonScope().Named(PersistenceType.SavedFile);
			_kernel.Bind<IDataWindow>().To<SweepDeviceDataWindow>().InSingletonScope().Named(PersistenceType.LiveSession);
			_kernel.Bind<IDataStore>().To<WifiSqlStore>().InSingletonScope().Named(ProgramSettings.Default.DataStoreType);
			_kernel.Bind<IDataStore>().To<RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore>().InSingletonScope().Named(ProgramSettings.Default.SweepDeviceDataStoreType);
			_kernel.Bind<IDataStoreConnection>().ToConstant<IDataStoreConnection>(_connection);   // the live path the start composes
			_kernel.Bind<TimeSpanSynchronizer>().To<TimeSpanSynchronizer>().InSingletonScope();
		}

		public void Dispose()
		{
			DataWindowProvider.SetDataWindow(null, DataModelType.Unknown);
			DataWindowProvider.ItsWifiDataWindow = null;
			(_kernel.Get<IDataModel>(DataModelType.Sweep.GetDescription()) as SweepDeviceDataModel).CloseDataModel();
			_connection.Dispose();
			Directory.Delete(_folder, true);
		}

		[Fact]
		public void HandingOutTheSweepModelSetsTheWindowsTheMainFormPlayerAndExportRead()
		{
			// MainForm.InitializeComponents resolves these by the form's names.
			Assert.IsType<WifiSqlStore>(_kernel.Get<IDataStore>(LocalConstants.Wifi));
			Assert.IsType<RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore>(_kernel.Get<IDataStore>(ActiveSweepDevice.ActiveSweepDevice));
			Assert.IsType<WifiDataModel>(_kernel.Get<IDataModel>(LocalConstants.Wifi));
			IDataWindow wifiWindow = _kernel.Get<IDataWindow>(LocalConstants.Wifi);
			Assert.IsType<DataWindow>(wifiWindow);

			// The form's start hands out the sweep-device model; its window is the sweep window.
			DataModelProvider provider = _kernel.Get<DataModelProvider>();
			var model = Assert.IsType<SweepDeviceDataModel>(provider.GetDataModel(DataModelType.Sweep));
			var window = Assert.IsType<SweepDeviceDataWindow>(DataWindowProvider.ItsDataWindow);
			Assert.Same(window, _kernel.Get<IDataWindow>(DataModelType.Sweep.GetDescription()));
			Assert.Same(wifiWindow, DataWindowProvider.ItsWifiDataWindow);
			Assert.Equal(DataModelType.Sweep, DataWindowProvider.GetDataWindowType());

			// A recording opened in that model and played: the sweep table reads what the window holds.
			model.OpenDataModel(Path.Combine(_folder, "recording.db"));
			ISessionInfo session = model.CreateSession(new SweepDeviceSessionInfo(3) { ItsSessionName = "recording" });
			model.InsertDataElements(session, Enumerable.Range(0, 10)
				.Select(i => new SweepDataElement(new byte[] { (byte)i, 1, 2 }, T0.AddSeconds(i))).ToList());
			model.SetActiveSession(session.ItsKey);
			window.WindowSpan = TimeSpan.FromSeconds(5);
			window.Reconfigure();
			window.PlayFile(TimeSpan.FromSeconds(3));
			Assert.Equal(Enumerable.Range(0, 4).Select(i => T0.AddSeconds(i)), DataElementRepository.Current.Elements.Select(e => e.Timestamp));

			// Switching to the Wi-Fi model moves playback to the Wi-Fi window.
			Assert.IsType<WifiDataModel>(provider.GetDataModel(DataModelType.Wifi));
			Assert.Same(wifiWindow, DataWindowProvider.ItsDataWindow);
			Assert.Equal(DataModelType.Wifi, DataWindowProvider.GetDataWindowType());
		}

		/// <summary>
		/// The main form's start (RunStartupSequence: both stores opened, then the sweep model loaded) on the live
		/// file the start gives the connection: the sweep store records into it beside the Wi-Fi store, and Save As
		/// (MainForm.SaveSessionToFile) copies the live recording to a file that opens with its sweeps.
		/// </summary>
		[Fact]
		public void TheStartRecordsIntoTheConnectionsLiveFileAndSaveAsCopiesIt()
		{
			var sweepStore = (RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore)_kernel.Get<IDataStore>(ActiveSweepDevice.ActiveSweepDevice);
			var wifiStore = (WifiSqlStore)_kernel.Get<IDataStore>(LocalConstants.Wifi);
			IDataModel model = _kernel.Get<DataModelProvider>().GetDataModel(DataModelType.Sweep);
			sweepStore.Open();
			wifiStore.Open();
			model.Load();

			ISessionInfo session = model.CreateSession(new SweepDeviceSessionInfo(3) { ItsSessionName = "live", ItsLiveFlag = true });
			model.InsertDataElements(session, Enumerable.Range(0, 3).Select(i => new SweepDataElement(new byte[] { (byte)i, 1, 2 }, T0.AddSeconds(i))).ToList());
			Assert.Equal(_connection.ItsLiveDataPath, model.SessionStore.ItsCurrentDataPath);
			string saved = Path.Combine(_folder, "saved.wsx");
			Assert.True(model.SessionStore.Connection.SaveAs(saved));

			var reopened = new SweepDeviceDataModel(new StickyEventAggregator(), new RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore(new StickyEventAggregator(), new SqliteConnection()), new TimeSpanSynchronizer());
			Assert.True(reopened.OpenDataModel(saved));
			Assert.Equal(3, reopened.GetDataElementCountForSession(Assert.Single(reopened.GetAllISessionInfo())));
			reopened.CloseDataModel();
		}
	}
}
