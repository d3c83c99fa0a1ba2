using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Windows;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Modularity;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;
using RalnoVan.WiFi.App;
using RalnoVan.WiFi.Services;
using RalnoVan.Winssider;
using RalnoVan.Winssider.Services;
using RalnoVan.Winssider.ViewModels;
using Xunit;

namespace RalnoVan.Tests.Programs
{
	/// <summary>
	/// Winssider's licence gate as its start joins it: the Prism bootstrapper hands the Winssider module to the
	/// programs' module initializer, MEF fills ModuleDefinition's imports (the licence service among them), and
	/// Initialize verifies the licence before composing the UI. The licence host stand-in finds no activation.
	/// </summary>
	[Collection("Program start")]
	public class WinssiderLicenceGateTests
	{
		private const string WinssiderModuleGuid = "9CCAC9DD-758A-4207-BD8D-710629BE2A43";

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

		private static void AssertTheGateRefuses()
		{
			var catalog = new ModuleCatalog();
			catalog.AddModule(new ModuleInfo(nameof(GateModule), typeof(GateModule).AssemblyQualifiedName));
			var bootstrapper = new GateBootstrapper(catalog);
			GateModule.Composed = 0;

			bootstrapper.Run();

			Assert.Equal(ModuleState.Initialized, Assert.Single(catalog.Modules).State);
			Assert.Equal(1, bootstrapper.ShutdownRequests);
			Assert.Equal(0, GateModule.Composed);
			Assert.False(bootstrapper.LicenseService.IsLicenseVerified);
		}

		/// <summary>
		/// A Winssider edition module (WinssiderModuleDefinition's guid); its UI composer is not built yet, so it
		/// counts the times its UI would be composed.
		/// </summary>
		[RalnoVanModule(typeof(GateModule), Guid = WinssiderModuleGuid)]
		public sealed class GateModule : ModuleDefinition
		{
			public static int Composed;

			protected override void ComposeUI()
			{
				Composed++;
			}
		}

		/// <summary>
		/// Where WinssiderFourLicenseService is exported in the program (held back: its help menu loader does
		/// not build yet); it adds only that import.
		/// </summary>
		[Export(typeof(WinssiderLicenseService))]
		public sealed class GateLicenseService : WinssiderLicenseService
		{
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

			public GateBootstrapper(IModuleCatalog catalog)
			{
				_catalog = catalog;
			}

			public int ShutdownRequests { get; private set; }

			public WinssiderLicenseService LicenseService => Container.GetExportedValue<WinssiderLicenseService>();

			protected override IModuleCatalog CreateModuleCatalog() { return _catalog; }

			protected override void ConfigureAggregateCatalog()
			{
				var library = typeof(ModuleDefinition).Assembly;
				AggregateCatalog.Catalogs.Add(new TypeCatalog(typeof(GateModule), typeof(GateLicenseService), typeof(GateRegistrationHandler),
					typeof(RalnoVanModuleInitializer), typeof(LicenseService), typeof(LicenseInteractionService),
					typeof(RalnoVanLicenseActivator), typeof(RalnoVanLicenseWebApi), typeof(NetworksAnalyticsService),
					typeof(NetworkAdaptersAnalyticsService), typeof(PassThroughWiFiDataDirector), typeof(WiFiDataEmitter),
					typeof(WiFiDataProviderFactory), typeof(TraceTextFileLoggerHandler), typeof(WindowsLeanalyticsLogger),
					typeof(AboutWindowViewModel), library.GetType("RalnoVan.Winssider.Services.WinssiderAnalyticsService", true)));
			}

			protected override void ConfigureContainer()
			{
				base.ConfigureContainer();
				var events = new EventAggregator();
				events.GetEvent<ApplicationShutdownRequestEvent>().Subscribe(e => ShutdownRequests++, true);
				Container.ComposeExportedValue<IEventAggregator>(events);
				Container.ComposeExportedValue<IAppSettingsAccessor>(new MemorySettings());
				Container.ComposeExportedValue<IModuleLoader>(new RalnoVan.Winssider.Services.ModuleLoader(new[] { WinssiderModuleGuid }));
				Container.ComposeExportedValue<ApplicationInformationBase>(new GateAppInfo());
				Container.ComposeExportedValue(TraceTextFileLoggerHandler.TRACE_LOG_FILENAME_KEY, Path.Combine(Path.GetTempPath(), "gate-trace-" + Guid.NewGuid().ToString("N") + ".log"));
				// ExceptionLogger hooks the WPF dispatcher in its constructor, and Winssider has no registration info
				// provider of its own: neither can be made here, and the gate reads neither.
				Container.ComposeExportedValue<ExceptionLogger>(null);
				Container.ComposeExportedValue<BaseInssiderRegistrationInfoProvider>(null);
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
