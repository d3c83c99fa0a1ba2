using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.ServiceLocation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;
using RalnoVan.NetworksPresenter.Windows;
using RalnoVan.Tests.Spectrum;
using RalnoVan.WiFi.App;
using RalnoVan.WiFi.Services;
using RalnoVan.WiFi.Windows.NativeWiFi;
using RalnoVan.WiSpy.HidApi.Services;
using RalnoVan.WiSpy.Services;
using RalnoVan.Winssider;
using RalnoVan.Winssider.Services;
using RalnoVan.Winssider.Services.Menu;
using RalnoVan.Winssider.ViewModels;
using Xunit;

namespace RalnoVan.Tests.Programs
{
	/// <summary>
	/// Winssider's licence gate as its start joins it: the Prism bootstrapper reads the Modules catalog, the
	/// Winssider module loader keeps its edition's modules, the programs' module initializer has MEF make the real
	/// WinssiderModuleDefinition (the licence service among its imports), and Initialize verifies the licence
	/// before ComposeUI hands the views to WinssiderUIComposer. The licence host stand-in finds no activation.
	/// The Office edition (WinssiderOfficeBootstrapper's guids) is joined the same way with WinssiderOfficeModuleDefinition.
	/// Both editions' licence services are in the catalog, as in the library; each edition leaves the other's out as its
	/// bootstrapper does, and the module gets the edition's own.
	/// </summary>
	[Collection("Program start")]
	public class WinssiderLicenceGateTests
	{
		/// <summary>Scanner, analyzer and Winssider module guids, as WinssiderBootstrapper hands them to its ModuleLoader.</summary>
		private static readonly string[] WinssiderGuids =
		{
			"5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6",
			"7550093C-F499-42EA-91F4-0F0BB407B2A4",
			"9CCAC9DD-758A-4207-BD8D-710629BE2A43"
		};

		/// <summary>Scanner, analyzer and Office module guids, as WinssiderOfficeBootstrapper hands them to its ModuleLoader.</summary>
		private static readonly string[] OfficeGuids =
		{
			"5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6",
			"7550093C-F499-42EA-91F4-0F0BB407B2A4",
			"D1C761B6-96F0-4829-9FAC-B89B79E1267A"
		};

		private static readonly Type OfficeModule = typeof(ModuleDefinition).Assembly.GetType("RalnoVan.Winssider.WinssiderOfficeModuleDefinition", true);

		/// <summary>
		/// What the Office module imports besides ModuleDefinition's: the spectrum device store and manager over the hidapi
		/// monitor (no analyzer attached), the alias and threshold services and the analytics services.
		/// </summary>
		private static readonly Type[] OfficeParts =
		{
			OfficeModule, typeof(WiSpyDeviceStore), typeof(HidApiDeviceMonitor), typeof(WiSpyDeviceStoreTests.OnlyThe24X),
			typeof(WiSpySweepDeviceManager), typeof(NetworkAliasService), typeof(RalnoVan.Inssider.Office.Services.SignalThresholdService),
			typeof(AlertAnalyticsService), typeof(SignalThresholdAnalyticsService), typeof(DataStateControlAnalyticsService),
			typeof(WiSpyAnalyticsService), typeof(AliasAnalyticsService), typeof(LinkSpeedAnalyticsService), typeof(ReportAnalyticsService)
		};

		/// <summary>The pack path 041 Bootstrapper.CreateModuleCatalog builds.</summary>
		private static readonly Uri CatalogUri = new Uri("/Modules;component/ModuleCatalog.xaml", UriKind.Relative);

		[Fact]
		public void WithTheLicenceRefusedTheWinssiderModuleAsksTheShellToShutDownAndComposesNoUI()
		{
			GateRegistrationHandler.Cached = null;

			AssertTheGateRefuses();
		}

		[Fact]
		public void ALicenceOfTheInvalidTypeIsRefusedAsWell()
		{
			GateRegistrationHandler.Cached = RalnoVan.LicenseModule.Models.License.Invalid();
			try
			{
				AssertTheGateRefuses();
			}
			finally
			{
				GateRegistrationHandler.Cached = null;
			}
		}

		[Fact]
		public void WithTheLicenceRefusedTheOfficeModuleAsksTheShellToShutDownAndComposesNoUI()
		{
			GateRegistrationHandler.Cached = null;

			var bootstrapper = RunTheGate(OfficeGuids, "RalnoVan.Winssider.Services.WinssiderOfficeUIComposer", typeof(WinssiderFourLicenseService), OfficeParts);

			Assert.IsType(OfficeModule, GateModuleInitializer.Created["WinssiderOfficeModuleDefinition"]);
			Assert.All(new[] { "WinssiderModuleDefinition", "UserOnboardingModuleDefinition", "ProModuleDefinition" },
				name => Assert.IsType<NullModule>(GateModuleInitializer.Created[name]));
			Assert.Equal(1, bootstrapper.ShutdownRequests);
			Assert.IsType<WinssiderOfficeLicenseService>(bootstrapper.LicenseService);
			Assert.False(bootstrapper.LicenseService.IsLicenseVerified);
			// The module's device manager was made with it and reports no device: none was attached.
			Assert.False(bootstrapper.Exported<WiSpySweepDeviceManager>().HasActiveDevice());
		}

		private static void AssertTheGateRefuses()
		{
			var bootstrapper = RunTheGate(WinssiderGuids, "RalnoVan.Winssider.Services.WinssiderUIComposer", typeof(WinssiderOfficeLicenseService));

			Assert.IsType<WinssiderModuleDefinition>(GateModuleInitializer.Created["WinssiderModuleDefinition"]);
			// Not of this edition.
			Assert.All(new[] { "UserOnboardingModuleDefinition", "ProModuleDefinition", "WinssiderOfficeModuleDefinition" },
				name => Assert.IsType<NullModule>(GateModuleInitializer.Created[name]));
			Assert.Equal(1, bootstrapper.ShutdownRequests);
			Assert.IsType<WinssiderFourLicenseService>(bootstrapper.LicenseService);
			Assert.False(bootstrapper.LicenseService.IsLicenseVerified);
		}

		/// <summary>
		/// Runs the start of the edition whose module guids are given, less the other edition's licence service, with its
		/// UI composer exported as nothing.
		/// </summary>
		private static GateBootstrapper RunTheGate(string[] guids, string composer, Type otherLicenseService, params Type[] editionParts)
		{
			// Mono marks a composer type failed (its WPF view fields cannot load here) once MEF reads a module's import
			// of it, and a module class laid out after that fails to load; so the module classes are laid out first.
			RuntimeHelpers.RunClassConstructor(typeof(WinssiderModuleDefinition).TypeHandle);
			RuntimeHelpers.RunClassConstructor(OfficeModule.TypeHandle);
			var catalog = ModuleCatalog.CreateFromXaml(CatalogUri);
			var bootstrapper = new GateBootstrapper(catalog, guids, composer, otherLicenseService, editionParts);

			// Run completes: composing the UI would reach the composer, which is not there (its views are WPF).
			bootstrapper.Run();

			Assert.All(catalog.Modules, m => Assert.Equal(ModuleState.Initialized, m.State));
			Assert.IsType<WlanModuleDefinition>(GateModuleInitializer.Created["WlanModuleDefinition"]);
			Assert.IsType<NetworksPresenterModuleDefinition>(GateModuleInitializer.Created["NetworksPresenterModuleDefinition"]);
			return bootstrapper;
		}

		/// <summary>The programs' module initializer, noting the module it hands out for each catalog entry.</summary>
		[Export(typeof(IModuleInitializer))]
		public sealed class GateModuleInitializer : RalnoVanModuleInitializer
		{
			public static readonly Dictionary<string, IModule> Created = new Dictionary<string, IModule>();

			[ImportingConstructor]
			public GateModuleInitializer(IModuleLoader moduleLoader, IServiceLocator serviceLocator, ILoggerFacade loggerFacade, DownloadedPartCatalogCollection downloadedPartCatalogs, AggregateCatalog aggregateCatalog)
				: base(moduleLoader, serviceLocator, loggerFacade, downloadedPartCatalogs, aggregateCatalog)
			{
				Created.Clear();
			}

			protected override IModule CreateModule(ModuleInfo moduleInfo)
			{
				IModule module = base.CreateModule(moduleInfo);
				Created[moduleInfo.ModuleName] = module;
				return module;
			}
		}

		/// <summary>
		/// The registration handler with its registration window left out (WPF does not run here); a test may
		/// hand it the licence it has cached, else it asks the licence service.
		/// </summary>
		[Export(typeof(BaseRegistrationHandler))]
		public sealed class GateRegistrationHandler : BaseRegistrationHandler
		{
			[ImportingConstructor]
			public GateRegistrationHandler(IEventAggregator ea, IAppSettingsAccessor sa, ILicenseService ls, RalnoVanLicenseActivator activator)
				: base(ea, sa, ls, activator)
			{
			}

			public static RalnoVan.LicenseModule.Models.License Cached;

			public override RalnoVan.LicenseModule.Models.License GetCachedLicense() => Cached ?? base.GetCachedLicense();
		}

		private sealed class GateBootstrapper : MefBootstrapper
		{
			private readonly IModuleCatalog _catalog;
			private readonly string[] _guids;
			private readonly string _composer;
			private readonly Type _otherLicenseService;
			private readonly Type[] _editionParts;

			public GateBootstrapper(IModuleCatalog catalog, string[] guids, string composer, Type otherLicenseService, Type[] editionParts)
			{
				_otherLicenseService = otherLicenseService;
				_catalog = catalog;
				_guids = guids;
				_composer = composer;
				_editionParts = editionParts;
			}

			public T Exported<T>() => Container.GetExportedValue<T>();

			public int ShutdownRequests { get; private set; }

			public WinssiderLicenseService LicenseService => Container.GetExportedValue<WinssiderLicenseService>();

			protected override IModuleCatalog CreateModuleCatalog() { return _catalog; }

			protected override void ConfigureAggregateCatalog()
			{
				var library = typeof(ModuleDefinition).Assembly;
				AggregateCatalog.Catalogs.Add(new TypeCatalog(typeof(WinssiderModuleDefinition), typeof(WlanModuleDefinition), typeof(NetworksPresenterModuleDefinition),
					typeof(InssiderMenuService), typeof(WinssiderFourLicenseService), typeof(WinssiderOfficeLicenseService), typeof(GateRegistrationHandler), typeof(GateModuleInitializer), typeof(LicenseService), typeof(LicenseInteractionService),
					typeof(RalnoVanLicenseActivator), typeof(RalnoVanLicenseWebApi), typeof(NetworksAnalyticsService),
					typeof(NetworkAdaptersAnalyticsService), typeof(PassThroughWiFiDataDirector), typeof(WiFiDataEmitter),
					typeof(WiFiDataProviderFactory), typeof(TraceTextFileLoggerHandler), typeof(WindowsLeanalyticsLogger),
					typeof(AboutWindowViewModel), library.GetType("RalnoVan.Winssider.Services.WinssiderAnalyticsService", true),
					typeof(HelpMenuLoaderService), typeof(LicenseMenuService), typeof(MenuService), typeof(MGMenuFactory), typeof(HelpOverlayViewModel),
					typeof(CustomerFeedbackViewModel), typeof(global::Chanalyzer.Infrastructure.OptInStateSynchronizer)));
				AggregateCatalog.Catalogs.Add(new TypeCatalog(_editionParts));
				RalnoVan.Winssider.Services.BaseBootstrapper.LeaveOutOfCatalog(AggregateCatalog, _otherLicenseService);
			}

			protected override void ConfigureContainer()
			{
				base.ConfigureContainer();
				var events = new EventAggregator();
				events.GetEvent<ApplicationShutdownRequestEvent>().Subscribe(e => ShutdownRequests++, true);
				Container.ComposeExportedValue<IEventAggregator>(events);
				Container.ComposeExportedValue<IAppSettingsAccessor>(new MemorySettings());
				Container.ComposeExportedValue<IModuleLoader>(new RalnoVan.Winssider.Services.ModuleLoader(_guids));
				Container.ComposeExportedValue<ApplicationInformationBase>(new GateAppInfo());
				Container.ComposeExportedValue(TraceTextFileLoggerHandler.TRACE_LOG_FILENAME_KEY, Path.Combine(Path.GetTempPath(), "gate-trace-" + Guid.NewGuid().ToString("N") + ".log"));
				// ExceptionLogger hooks the WPF dispatcher in its constructor, and Winssider has no registration info
				// provider of its own: neither can be made here, and the gate reads neither.
				Container.ComposeExportedValue<ExceptionLogger>(null);
				Container.ComposeExportedValue<BaseInssiderRegistrationInfoProvider>(null);
				// The composer imports WPF views, which cannot be made (nor its type loaded) here: it is exported by its
				// contract name alone, as nothing; the gate must not reach it.
				var batch = new CompositionBatch();
				batch.AddExport(new Export(_composer, new Dictionary<string, object> { { CompositionConstants.ExportTypeIdentityMetadataName, _composer } }, () => null));
				Container.Compose(batch);
			}

			protected override DependencyObject CreateShell() { return null; }
		}

		/// <summary>The program's information (Winssider exports none of its own yet), without update images.</summary>
		private sealed class GateAppInfo : ApplicationInformationBase
		{
			public override System.Drawing.Image GetUpdateAppImage() { return null; }
			public override System.Drawing.Icon GetUpdateWindowIcon() { return null; }
		}

		private sealed class MemorySettings : Dictionary<string, object>, IAppSettingsAccessor
		{
			public T ReadDefaultSetting<T>(string key) => TryGetValue(key, out var value) ? (T)value : default(T);
			public void WriteDefaultSetting<T>(string key, T value) => this[key] = value;
		}
	}
}
