using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using ManagedWifi.Wlan;
using Ninject;
using Ninject.Modules;
using RalnoVan.DataStoreConnection;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.Wifi;
using RalnoVan.Local.Wifi.Interface;
using RalnoVan.Model.Interface;
using RalnoVan.WiFi.App;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WifiDataStore;
using Xunit;
using ProgramSettings = global::Chanalyzer.Properties.Settings;

namespace RalnoVan.Tests.WiFi
{
	/// <summary>
	/// Wi-Fi logging of the spectrum program: the scan parts composed through MEF (WiFiScanFixture)
	/// scan the ManagedWifi adapter the test plugs in, WifiServicesContainer hands WifiLogger the
	/// emitter, and WifiLogger puts each scan through the "Wifi" data model that the program's
	/// kernel holds (WifiDataModel over WifiSqlStore, bound as the program's module binds them) into
	/// the store's SQLite file; the networks are read back through the data model.
	/// </summary>
	[Collection(WiFiScanFixture.AdapterCollection)]
	public class WifiLoggerJobTests : IDisposable
	{
		private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(20);

		// The program's kernel is one for the process. WifiLogger asks it for the data model by the name its
		// hidden lookup gives, which the program's LocalServicesModule binds to the "Wifi" model; that one is
		// bound here under AppBindingsModule's key (the module itself names WPF types Mono cannot load) to the
		// model of the test that runs.
		private static IDataModel s_dataModel;

		static WifiLoggerJobTests()
		{
			IKernel kernel = DependencyInjection.Instance.ItsKernel;
			kernel.Bind<IDataModel>().ToMethod(ctx => s_dataModel).Named(ProgramSettings.Default.DataStoreType);
			kernel.Load(new INinjectModule[] { new LocalServicesModule() });
		}

		private readonly string _folder = Path.Combine(Path.GetTempPath(), "wifilog-" + Guid.NewGuid().ToString("N"));
		private readonly WiFiScanFixture _fixture = new WiFiScanFixture(new HidingFilter());
		private readonly SqliteConnection _connection;
		private readonly WifiSqlStore _store;

		public WifiLoggerJobTests()
		{
			_connection = new SqliteConnection { ItsLiveDataPath = Path.Combine(_folder, "wifi.db") };
			var kernel = new StandardKernel();
			kernel.Bind<IEventAggregator>().ToConstant(_fixture.EventAggregator);
			kernel.Bind<IDataStoreConnection>().ToConstant(_connection);
			kernel.Bind<IDataStore>().To<WifiSqlStore>().InSingletonScope().Named("Wifi");
			kernel.Bind<IDataModel>().To<WifiDataModel>().InSingletonScope().Named("Wifi");
			s_dataModel = kernel.Get<IDataModel>("Wifi");
			_store = (WifiSqlStore)s_dataModel.ItsDataStore;
		}

		public void Dispose()
		{
			_store.Dispose();
			_connection.Dispose();
			_fixture.Dispose();
			Directory.Delete(_folder, true);
		}

		[Fact]
		public void ScannedNetworksAreLoggedThroughTheDataModelIntoTheSqliteFileAndReadBack()
		{
			_fixture.Adapter.SetBssList(new[]
			{
				WiFiScanFixture.Bss("00:11:22:33:44:50", "Office", -48, 90, 2437000, Dot11PhyType.Ht, 0x8002, 108),
				WiFiScanFixture.Bss("a0:b1:c2:d3:e4:f0", "Guest", -71, 40, 5180000, Dot11PhyType.Vht, 0x808C, 108)
			}, new[]
			{
				WiFiScanFixture.Network("Office", Dot11AuthAlgorithm.RSNA_PSK, Dot11CipherAlgorithm.CCMP),
				WiFiScanFixture.Network("Guest", Dot11AuthAlgorithm.IEEE80211_Open, Dot11CipherAlgorithm.None)
			});
			var emitter = _fixture.Container.GetExportedValue<IWiFiDataEmitter>();
			_fixture.Container.ComposeExportedValue<IWiFiDataDirector>(_fixture.Container.GetExportedValue<PassThroughWiFiDataDirector>());
			var services = new CompositionContainer(new TypeCatalog(typeof(WifiServicesContainer)), _fixture.Container);
			NetworkAdapterInfo adapter = _fixture.Next<NetworkAdapterAddedEvent, NetworkAdapterInfo>(emitter.StartAdapterScan, Timeout);
			Assert.True(emitter.SelectAdapter(adapter));

			// A closed store takes nothing; the live file is made as the program's start makes it.
			Assert.False(_store.IsOpen());
			_store.ReInitializeLiveDataStore();
			DateTime start = DateTime.Now.AddSeconds(-1);
			using (var logger = new WifiLogger(_fixture.EventAggregator, services.GetExportedValue<WifiServicesContainer>()))
			{
				logger.Start();
				for (int i = 0; i < 100 && s_dataModel.GetDataElementCountForActiveSession() < 2; i++)
				{
					Thread.Sleep(100);
				}
				logger.Stop();
			}
			services.Dispose();

			Assert.True(File.Exists(_connection.ItsLiveDataPath));
			List<IRawNetworkData> back = s_dataModel.GetDataElementsInActiveSession(start, DateTime.Now.AddSeconds(1))
				.Cast<ChanalyzerAccessPoint>().Select(ap => ap.ItsRawNetworkData).ToList();
			Assert.Equal(new[] { "Guest", "Office" }, back.Select(n => n.ItsSsid).Distinct().OrderBy(s => s));
			var office = back.First(n => n.ItsSsid == "Office");
			Assert.Equal(new MacAddress("00:11:22:33:44:50").ItsUlongValue, office.ItsBssid.ItsUlongValue);
			// The store writes each reading's RSSI; its read hands the rows back without it (0), and
			// its access point rows keep no channel.
			var rssis = new HashSet<long>();
			using (var reader = _connection.GetReader(_connection.ItsLiveDataPath, "SELECT SignalStrength FROM DataElements"))
			{
				while (reader.Read())
				{
					rssis.Add(Convert.ToInt64(reader[0]));
				}
			}
			Assert.Equal(new long[] { -71, -48 }, rssis.OrderBy(r => r));
			Assert.Equal("WPA2_PSK", office.ItsSecurityString);
			Assert.Equal("Open", back.First(n => n.ItsSsid == "Guest").ItsSecurityString);
		}

		[Fact]
		public void TheDeviceManagerListsTheAdapterForTheMenuAndItsSelectionLogsItsScans()
		{
			_fixture.Adapter.SetBssList(new[] { WiFiScanFixture.Bss("00:11:22:33:44:50", "Office", -48, 90, 2437000, Dot11PhyType.Ht, 0x8002, 108) },
				new[] { WiFiScanFixture.Network("Office", Dot11AuthAlgorithm.RSNA_PSK, Dot11CipherAlgorithm.CCMP) });
			_fixture.Container.ComposeExportedValue<IWiFiDataDirector>(_fixture.Container.GetExportedValue<PassThroughWiFiDataDirector>());
			var services = new CompositionContainer(new TypeCatalog(typeof(WifiServicesContainer)), _fixture.Container);
			var wifiServices = services.GetExportedValue<WifiServicesContainer>();
			_store.ReInitializeLiveDataStore();

			// The manager starts listing the adapters as it is made; the list reaches the menu's selector, and
			// an adapter listed later reaches the menu (InterfaceSelectorListUpdatedEvent) through both.
			WifiDeviceManager manager = null;
			_fixture.Next<DeviceManagerInterfaceListUpdatedEvent, EventArgs>(() => manager = new WifiDeviceManager(_fixture.EventAggregator, wifiServices), Timeout);
			var second = new ManagedWifi.WlanInterface(Guid.NewGuid(), "second adapter");
			using (manager)
			{
				var selector = new WifiInterfaceSelector(manager, _fixture.EventAggregator);
				Assert.Equal(new[] { "test adapter" }, selector.InterfaceNames);
				int menuUpdates = 0;
				_fixture.EventAggregator.GetEvent<RalnoVan.Event.InterfaceSelectorListUpdatedEvent>().Subscribe(e => menuUpdates++, true);
				ManagedWifi.WlanClient.Attach(second);
				List<string> listed;
				try
				{
					wifiServices.Adapter.StartDataCollection();
					for (int i = 0; i < 100 && selector.InterfaceNames.Count() < 2; i++)
					{
						Thread.Sleep(100);
					}
					listed = selector.InterfaceNames.OrderBy(name => name).ToList();
				}
				finally
				{
					ManagedWifi.WlanClient.Detach(second);
				}
				Assert.Equal(new[] { "second adapter", "test adapter" }, listed);
				Assert.True(menuUpdates > 0);
				_fixture.Next<WifiScanStartEvent, EventArgs>(() => selector.SelectInterface("test adapter", s_dataModel), Timeout);
				Assert.Equal(_fixture.Adapter.InterfaceGuid, wifiServices.Adapter.SelectedAdapter.ItsGuid);
				for (int i = 0; i < 100 && s_dataModel.GetDataElementCountForActiveSession() < 1; i++)
				{
					Thread.Sleep(100);
				}
				selector.SelectInterface("no such adapter", s_dataModel);
			}
			services.Dispose();
			Assert.True(s_dataModel.GetDataElementCountForActiveSession() >= 1);
		}

		[Fact]
		public void ReadingsPublishedFromSeveralThreadsAllReachTheDataModel()
		{
			// The handler thread empties the logger's queue while publishers fill it: every reading gets through.
			var services = new CompositionContainer(new TypeCatalog(typeof(WifiServicesContainer)), _fixture.Container);
			_fixture.Container.ComposeExportedValue<IWiFiDataDirector>(_fixture.Container.GetExportedValue<PassThroughWiFiDataDirector>());
			_store.ReInitializeLiveDataStore();
			const int Threads = 4, Batches = 200;
			using (var logger = new WifiLogger(_fixture.EventAggregator, services.GetExportedValue<WifiServicesContainer>()))
			{
				logger.Start();
				var publishers = Enumerable.Range(0, Threads).Select(t => new Thread(() =>
				{
					for (int i = 0; i < Batches; i++)
					{
						var reading = new RawNetworkData(2437, 6, false)
						{
							ItsBssid = new MacAddress(string.Format("00:11:22:33:{0:x2}:{1:x2}", t, i % 256)),
							ItsSsid = "Lab", ItsSecurityString = "Open", ItsTimestamp = DateTime.Now, ItsPhyTypeSettings = new PhyTypeSettings()
						};
						_fixture.EventAggregator.GetEvent<RawNetworkDataForExportEvent>().Publish(new List<IRawNetworkData> { reading });
					}
				})).ToList();
				publishers.ForEach(p => p.Start());
				publishers.ForEach(p => p.Join());
				for (int i = 0; i < 100 && s_dataModel.GetDataElementCountForActiveSession() < Threads * Batches; i++)
				{
					Thread.Sleep(100);
				}
				logger.Stop();
			}
			services.Dispose();
			Assert.Equal(Threads * Batches, s_dataModel.GetDataElementCountForActiveSession());
		}

		[Fact]
		public void TheDataModelDropsReadingsWhileItsStoreIsClosedAndCountsNone()
		{
			var reading = new ChanalyzerAccessPoint(new RawNetworkData(2437, 6, false)
			{
				ItsBssid = new MacAddress("00:11:22:33:44:55"),
				ItsSsid = "Lab",
				ItsSecurityString = "Open",
				ItsTimestamp = DateTime.Now,
				ItsPhyTypeSettings = new PhyTypeSettings()
			});

			s_dataModel.InsertDataElementsInActiveSession(new IDataElement[] { reading });
			Assert.Equal(0, s_dataModel.GetDataElementCountForActiveSession());
			Assert.False(File.Exists(_connection.ItsLiveDataPath));

			_store.ReInitializeLiveDataStore();
			s_dataModel.InsertDataElementsInActiveSession(new IDataElement[] { reading });
			Assert.Equal(1, s_dataModel.GetDataElementCountForActiveSession());

			s_dataModel.CloseDataModel();
			Assert.False(_store.IsOpen());
			Assert.Equal(0, s_dataModel.GetDataElementCountForActiveSession());
		}
	}
}
