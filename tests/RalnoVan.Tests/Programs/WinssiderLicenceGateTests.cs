using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using System.Reflection;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Modularity;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Inssider.Resources;
using RalnoVan.License.Windows.ViewModels;
using RalnoVan.LicenseModule;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;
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
		/// <summary>Scanner, analyzer and Winssider module guids, as WinssiderBootstrapper hands them to its ModuleLoader.</summary>
		internal static readonly string[] WinssiderGuids =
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
			}

			protected override CompositionContainer CreateContainer()
			{
				CompositionContainer container = base.CreateContainer();
				container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
				return container;
			}

			protected override void ConfigureContainer()
			{
				base.ConfigureContainer();
				ItsApplicationInformation = Container.GetExportedValue<ApplicationInformationBase>();
				ItsEventAggregator = Container.GetExportedValue<IEventAggregator>();
				Container.ComposeExportedValue<IModuleLoader>(new ModuleLoader(_guids));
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

		/// <summary>
		/// The registration handler with its registration window left out (WPF does not run here), made from what
		/// WindowsLicenseRegistrationHandler's constructor imports; a test may hand it the licence it has cached, else it
		/// asks the licence service.
		/// </summary>
		[Export(typeof(BaseRegistrationHandler))]
		public sealed class GateRegistrationHandler : BaseRegistrationHandler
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
		}
	}
}
