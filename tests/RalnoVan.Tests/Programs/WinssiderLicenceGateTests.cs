using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ManagedWifi.Wlan;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using System.Reflection;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Modularity;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Inssider.Resources;
using RalnoVan.Inssider.Services;
using RalnoVan.License.Windows.ViewModels;
using RalnoVan.LicenseModule;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;
using RalnoVan.Model.Interface;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.SweepDeviceSqlStore.Services;
using RalnoVan.Tests.WiFi;
using RalnoVan.WiFi.App;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using RalnoVan.Winssider;
using RalnoVan.Winssider.Services;
using Xunit;

namespace RalnoVan.Tests.Programs
{
	/// <summary>
	/// Winssider's licence gate as its start joins it: each edition's catalogs and hand-composed values, and the check
	/// ModuleDefinition.Initialize runs on the licence service that container gives. The licence host stand-in finds no
	/// activation. The bootstrappers themselves cannot be made under Mono (041 Bootstrapper's exit handler names a WPF
	/// type), so EditionStart takes their steps: the program's own assemblies as WinssiderBootstrapper and 041 add them,
	/// the aggregator of BaseBootstrapper.CreateContainer, the module loader, ComposeLoggers' file names and
	/// ComposeLicenseRegistryPaths' keys of the edition's ConfigureContainer, and 041's BootDependencies; it composes
	/// nothing else. WPF does not run here, so it leaves out what Mono cannot load (ProgramStart): the shell, the modules
	/// (their loggers and composers are WPF) and the program's registration handler, 056 WindowsLicenseRegistrationHandler,
	/// whose field of its registration window (056 RegistrationWindow, a WPF Window) Mono cannot load; a window-less
	/// handler on the same base and with the same constructor imports stands in for it.
	/// </summary>
	[Collection("Program start")]
	public class WinssiderLicenceGateTests
	{
		/// <summary>Scanner, analyzer, Winssider and tour module guids, as WinssiderBootstrapper hands them to its ModuleLoader.</summary>
		internal static readonly string[] WinssiderGuids =
		{
			"5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6",
			"7550093C-F499-42EA-91F4-0F0BB407B2A4",
			"9CCAC9DD-758A-4207-BD8D-710629BE2A43",
			"5E0CEFAF-4BD7-4BD4-AA02-2615FC44B30B"
		};

		/// <summary>Scanner, analyzer, Office and tour module guids, as WinssiderOfficeBootstrapper hands them to its ModuleLoader.</summary>
		internal static readonly string[] OfficeGuids =
		{
			"5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6",
			"7550093C-F499-42EA-91F4-0F0BB407B2A4",
			"D1C761B6-96F0-4829-9FAC-B89B79E1267A",
			"5E0CEFAF-4BD7-4BD4-AA02-2615FC44B30B"
		};

		[Fact]
		public void WithTheLicenceRefusedWinssiderAsksTheShellToShutDown()
		{
			GateRegistrationHandler.Cached = null;

			AssertTheGateRefuses<WinssiderFourLicenseService, WinssiderAppInfo>(WinssiderGuids);
		}

		[Fact]
		public void ALicenceOfTheInvalidTypeIsRefusedAsWell()
		{
			GateRegistrationHandler.Cached = RalnoVan.LicenseModule.Models.License.Invalid();
			try
			{
				AssertTheGateRefuses<WinssiderFourLicenseService, WinssiderAppInfo>(WinssiderGuids);
			}
			finally
			{
				GateRegistrationHandler.Cached = null;
			}
		}

		[Fact]
		public void WithTheLicenceRefusedTheOfficeEditionAsksTheShellToShutDown()
		{
			GateRegistrationHandler.Cached = null;

			AssertTheGateRefuses<WinssiderOfficeLicenseService, WinssiderOfficeAppInfo>(OfficeGuids);
		}

		/// <summary>
		/// Behind the gate: the Office container holds the access point store its bootstrapper composes, and the start its
		/// module runs past the licence check (013 ModuleDefinition.Initialize, after the UI; the module itself is not made,
		/// its loggers hook the WPF application) over the container's aggregator and emitter lists the adapter, selects it
		/// and scans it: the networks reach 083 NetworkDataProvider's groups and 018 ChannelDataProvider's channels.
		/// </summary>
		[Fact]
		public void PastTheLicenceTheOfficeModuleScansTheFirstAdapterIntoTheNetworkGroupsAndTheChannels()
		{
			var adapter = new ManagedWifi.WlanInterface(Guid.NewGuid(), "office adapter");
			adapter.SetBssList(new[]
			{
				WiFiScanFixture.Bss("00:11:22:33:44:50", "Office", -48, 90, 2437000, Dot11PhyType.Ht, 0x8002, 108),
				WiFiScanFixture.Bss("a0:b1:c2:d3:e4:f0", "Lab", -71, 40, 5180000, Dot11PhyType.Vht, 0x808C, 108)
			}, new[]
			{
				WiFiScanFixture.Network("Office", Dot11AuthAlgorithm.RSNA_PSK, Dot11CipherAlgorithm.CCMP),
				WiFiScanFixture.Network("Lab", Dot11AuthAlgorithm.IEEE80211_Open, Dot11CipherAlgorithm.None)
			});
			ManagedWifi.WlanClient.Attach(adapter);
			var start = new EditionStart(typeof(WinssiderOfficeAppInfo).Assembly, OfficeGuids);
			try
			{
				start.Run();
				Assert.IsType<AccessPointStore>(start.Exported<IAccessPointStore>());
				var groups = new List<string>();
				var channels = new List<string>();
				var scanned = new CountdownEvent(2);
				start.ItsEventAggregator.GetEvent<DataUpdatedEvent>().Subscribe(update => Once(scanned, groups, update.ItsEssidGroups.Select(g => g.ItsIdentifier)), true);
				start.ItsEventAggregator.GetEvent<ChannelDataAvailableEvent>().Subscribe(update => Once(scanned, channels,
					update.SelectMany(channel => channel.ItsOnChannelNetworks.Select(ap => channel.ItsChannelNumber + " " + ap.ItsSsid))), true);
				// The parts the module's imports make (the data director), and those the composer's views would.
				start.Exported<PassThroughWiFiDataDirector>();
				start.Exported<NetworkDataProvider>();
				start.Exported<IChannelDataProvider>();
				var adapters = start.Exported<NetworkAdaptersProvider>();

				RalnoVan.Inssider.Windows.ModuleDefinition.StartScanning(start.ItsEventAggregator, start.Exported<IWiFiDataEmitter>());

				Assert.True(scanned.Wait(TimeSpan.FromSeconds(20)));
				Assert.Equal("office adapter", adapters.ItsSelectedNetworkAdapterInfo.Description);
				Assert.Equal(new[] { "Lab", "Office" }, groups);
				Assert.Equal(new[] { "36 Lab", "6 Office" }, channels);
			}
			finally
			{
				start.Exported<IWiFiDataEmitter>().Stop();
				ManagedWifi.WlanClient.Detach(adapter);
			}
		}

		/// <summary>
		/// The Office File menu (096 OfficeFileMenuLoaderService) as the menu service the Office module imports loads it:
		/// Clear Data empties the access point store (042 ClearDataMenuViewModel), and Export... (096 WSXExportMenu over
		/// 018's export view model and WSXConfigurator) writes the recording into a copy of the template beside the program,
		/// saved where the user chooses (the program's save dialog is WPF: a path chosen here stands in for it).
		/// </summary>
		[Fact]
		public void TheOfficeFileMenuClearsTheStoreAndExportsTheRecordingToAWsxFile()
		{
			string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template.wsx");
			ChosenPath.Path = Path.Combine(Path.GetTempPath(), "office-" + Guid.NewGuid().ToString("N") + ".wsx");
			var store = new SweepDeviceSQLiteStore(new SqliteConnection());
			store.ReInitializeDatabase(template);
			store.CloseDataStoreConnection();
			try
			{
				var start = new EditionStart(typeof(WinssiderOfficeAppInfo).Assembly, OfficeGuids);
				start.Run();
				start.ModuleImport<InssiderMenuService>(typeof(WinssiderOfficeModuleDefinition));
				MGMenuItem file = start.Exported<IMenuService>().ItsMenuFactory.FileMenuItem;
				var accessPoints = start.Exported<IAccessPointStore>();
				WiFiScanRulesTests.Publish(start.ItsEventAggregator, DateTime.Now, WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6));
				Assert.Single(accessPoints.GetNetworkDataCollection());

				file.ItsChildren.Single(item => item.ItsDisplayText == "Clear Data").ItsCommand.Execute(null);
				Assert.Empty(accessPoints.GetNetworkDataCollection());

				MGMenuItem export = file.ItsChildren.Single(item => item.ItsDisplayText == "Export...");
				export.ItsCommand.Execute(null);
				Assert.True(File.Exists(ChosenPath.Path));
				Assert.True(export.ItsCommand.CanExecute(null));
			}
			finally
			{
				File.Delete(template);
				File.Delete(ChosenPath.Path);
			}
		}

		/// <summary>
		/// The Office's 2.4 GHz graph (065 OfficeTwoGhzViewModel on 066 BaseNetworkViewModel; its bitmap is WPF: not made
		/// here) draws, through 066 DrawableEssidGroup, a line for each member of the groups the provider publishes, over
		/// the member's channel on the graph's band (066 DataContext); a network of the other band has none.
		/// </summary>
		[Fact]
		public void TheOfficeBandGraphsDrawEachNetworkOfTheOfficeDataOverItsChannelOnTheirBand()
		{
			var start = new EditionStart(typeof(WinssiderOfficeAppInfo).Assembly, OfficeGuids);
			start.Run();
			var provider = start.Exported<INetworkDataProvider>();
			RawNetworkData lab = WiFiScanRulesTests.Raw("a0:b1:c2:d3:e4:f0", "Lab", 36);
			lab.ItsPhyTypeSettings.ChannelBand = ChannelBand.FiveGhz;
			WiFiScanRulesTests.Publish(start.ItsEventAggregator, DateTime.Now, WiFiScanRulesTests.Raw("00:11:22:33:44:50", "Office", 6), lab);
			// The radio groups: the grouping the provider starts with.
			IAccessPoint[] members = provider.GetAllRadioGroups().SelectMany(group => group.ItsMembers).OrderBy(ap => ap.ItsSsid).ToArray();

			Func<ChannelBand, float?[]> lines = band => members.Select(ap => new DataContext { ItsNetwork = ap, ItsChannelBand = band }.ItsChannel?.ItsCenterFreqMhz).ToArray();
			Assert.Equal(new float?[] { null, 2437 }, lines(ChannelBand.TwoGhz));
			Assert.Equal(new float?[] { 5180, null }, lines(ChannelBand.FiveGhz));
		}

		/// <summary>Keeps the first non-empty publication, sorted, and counts it.</summary>
		private static void Once(CountdownEvent scanned, List<string> kept, IEnumerable<string> published)
		{
			lock (kept)
			{
				if (kept.Count == 0 && published.Any())
				{
					kept.AddRange(published.OrderBy(item => item));
					scanned.Signal();
				}
			}
		}

		/// <summary>
		/// The edition's container gives its own app information and licence service, one of each; the check
		/// ModuleDefinition.Initialize runs refuses the licence and asks, on the container's aggregator, to shut down.
		/// </summary>
		private static void AssertTheGateRefuses<TLicenseService, TAppInfo>(string[] guids)
		{
			var start = new EditionStart(typeof(TAppInfo).Assembly, guids);
			start.Run();
			int shutdownRequests = 0;
			start.ItsEventAggregator.GetEvent<ApplicationShutdownRequestEvent>().Subscribe(e => shutdownRequests++, true);
			Assert.IsType<TAppInfo>(start.ItsApplicationInformation);
			var licenseService = start.Exported<WinssiderLicenseService>();
			Assert.IsType<TLicenseService>(licenseService);

			licenseService.Verify();

			Assert.False(licenseService.IsLicenseVerified);
			Assert.Equal(1, shutdownRequests);
		}

		/// <summary>The edition's bootstrapper's steps up to its modules, as the summary above says.</summary>
		internal sealed class EditionStart : MefBootstrapper
		{
			private readonly Assembly _program;
			private readonly string[] _guids;

			public EditionStart(Assembly program, string[] guids)
			{
				_program = program;
				_guids = guids;
			}

			public ApplicationInformationBase ItsApplicationInformation { get; private set; }

			public IEventAggregator ItsEventAggregator { get; private set; }

			public T Exported<T>() => Container.GetExportedValue<T>();

			public void SatisfyImports(object part) => Container.SatisfyImportsOnce(part);

			/// <summary>What the edition's module imports as T (ProgramStart.ModuleImport), from this start's catalogs and container.</summary>
			public T ModuleImport<T>(Type module) => ProgramStart.ModuleImport<T>(AggregateCatalog, Container, module);

			protected override IModuleCatalog CreateModuleCatalog()
			{
				return ModuleCatalog.CreateFromXaml(new Uri("/Modules;component/ModuleCatalog.xaml", UriKind.Relative));
			}

			protected override void ConfigureAggregateCatalog()
			{
				AggregateCatalog.AddAssemblyOnce(_program);
				AggregateCatalog.AddAssemblyOnce(typeof(Bootstrapper).Assembly);
				ProgramStart.AvoidWpf(AggregateCatalog);
				ProgramStart.Swap(AggregateCatalog, typeof(BaseRegistrationHandler), typeof(GateRegistrationHandler));
				if (_program == typeof(WinssiderOfficeAppInfo).Assembly)
				{
					ProgramStart.Swap(AggregateCatalog, typeof(IExportPathProvider), typeof(ChosenPath));
				}
			}

			protected override CompositionContainer CreateContainer()
			{
				CompositionContainer container = base.CreateContainer();
				container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
				AccessPointStore.Compose(container);
				return container;
			}

			protected override void ConfigureContainer()
			{
				base.ConfigureContainer();
				ItsApplicationInformation = Container.GetExportedValue<ApplicationInformationBase>();
				ItsEventAggregator = Container.GetExportedValue<IEventAggregator>();
				Container.ComposeExportedValue<IModuleLoader>(new ModuleLoader(_guids));
				if (_program == typeof(WinssiderOfficeAppInfo).Assembly)
				{
					Container.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
				}
				Container.ComposeExportedValue(ExceptionLogger.LOG_FILENAME_KEY, InssiderMagicStrings.EXCEPTION_LOG_FILE_NAME_PREFIX);
				Container.ComposeExportedValue(TraceTextFileLoggerHandler.TRACE_LOG_FILENAME_KEY, InssiderMagicStrings.TRACE_LOG_FILE_NAME_PREFIX);
				Container.ComposeExportedValue(LicenseMagicStrings.STORED_LICENSE_REGISTRY_PATH, LicenseMagicStrings.STORED_LICENSE_REGISTRY_PATH);
				Container.ComposeExportedValue(LicenseMagicStrings.ENTERPRISE_REGISTRY_PATH_KEY, LicenseMagicStrings.ENTERPRISE_REGISTRY_PATH_KEY);
			}

			protected override DependencyObject CreateShell() => null;

			protected override void InitializeModules()
			{
			}
		}

		/// <summary>The Office export's save dialog (WPF) left out: the path a test chose.</summary>
		[Export(typeof(IExportPathProvider))]
		public sealed class ChosenPath : IExportPathProvider
		{
			public static string Path;

			public Task<string> GetPathAsync() => Task.FromResult(Path);
		}

		/// <summary>
		/// The registration handler with its registration window left out (WPF does not run here), made from what
		/// WindowsLicenseRegistrationHandler's constructor imports and exported as it is; a test may hand it the licence it
		/// has cached, else it asks the licence service. It shows no window and finds no enterprise key.
		/// </summary>
		[Export(typeof(BaseRegistrationHandler))]
		[Export(typeof(RalnoVan.License.Windows.Services.IWindowsLicenseRegistrationHandler))]
		public sealed class GateRegistrationHandler : BaseRegistrationHandler, RalnoVan.License.Windows.Services.IWindowsLicenseRegistrationHandler
		{
			[ImportingConstructor]
			public GateRegistrationHandler(IEventAggregator ea, IAppSettingsAccessor sa, ILicenseService ls,
				DeactivationWindowViewModel dwvm, ProxySettingsWindowViewModel pswvm, RalnoVan.Infrastructure.Interfaces.IRegistryIO registryIO,
				RalnoVanLicenseActivator activator)
				: base(ea, sa, ls, activator)
			{
			}

			public static RalnoVan.LicenseModule.Models.License Cached;

			public override RalnoVan.LicenseModule.Models.License GetCachedLicense() => Cached ?? base.GetCachedLicense();

			public void ShowLicensingErrorMessageDialog(string errorMessage)
			{
			}

			public void LookForEnterpriseKeyInRegistry(string regPath)
			{
			}

			public void TryVerifyEnterpriseKeyFromRegistry(string regPath)
			{
			}
		}
	}
}
