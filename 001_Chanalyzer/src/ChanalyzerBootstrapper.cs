using Chanalyzer;
using Chanalyzer.Infrastructure;
using RalnoVan;
using RalnoVan.Interface;
using RalnoVan.Local.SweepDevice.Interface;
using RalnoVan.Local.SweepDevice.Models;
using RalnoVan.Local.SweepDevice.Services;
using RalnoVan.Local.Wifi;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Microsoft.Practices.Prism.Modularity;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ninject;
using Ninject.Modules;
using System.IO;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Windows.NativeWiFi;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalnoVan.License.Windows.Services;
using RalnoVan.Infrastructure;
using RalnoVan.Diagnostics;
using RalnoVan.DataStoreConnection;
using RalnoVan.ExceptionHandling;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.LicenseModule;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.Local.Cloud.Interfaces;
using RalnoVan.Model.Interface;
using RalnoVan.WiPry.LibUsb;
using RalnoVan.WiSpy.HidApi.Services;
using RalnoVan.WiSpy.Services;
using RalnoVan.Resources;
using RalnoVan.WiFiAnalytics.Interfaces;
using ISiteTopologyService = RalnoVan.Interface.ISiteTopologyService;
using IAppDataCollector = Chanalyzer.Infrastructure.IAppDataCollector;
using INetworkConnectionService = RalnoVan.Infrastructure.Interfaces.INetworkConnectionService;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.ServiceLocation;
using RalnoVan.Infrastructure.Services;

/// <summary>
/// Composes the application's services and starts it.
/// </summary>
/// <seealso cref="System.IDisposable" />
internal sealed partial class ChanalyzerBootstrapper: IChanalyzerBootstrapper, IDisposable
{
	private ChanalyzerExceptionHandler _chanalyzerExceptionHandler;
	private AggregateCatalog _aggreagteCatalog;
	private IEventAggregator _eventAggregator;
	private MainFormCoordinator _mainFormCoordinator;
	private CompositionContainer _compositionContainer;
	private SingleInstanceGuard _singleInstanceChecker;
	private IUnilyticsLogger _unilyticsLogger;
	private OptInStateSynchronizer _optInStateSynchronizer;
	private Dictionary<string, string> _additionalDataList;

	/// <summary>
	/// Initializes a new instance of the <see cref="ChanalyzerBootstrapper"/> class.
	/// </summary>
	public ChanalyzerBootstrapper()
	{
		Initialize();
	}

	private static IKernel NinjectKernel
	{
		get { return NinjectKernelFactory.Instance.Kernel; }
	}

	private void Initialize()
	{
		// The event aggregator must be available before the exception handler is built, so this
		// module is loaded first.
		NinjectKernel.Load(new INinjectModule[] { new EventAndSettingsModule() });
		_eventAggregator = NinjectKernel.Get<IEventAggregator>();
		_chanalyzerExceptionHandler = new ChanalyzerExceptionHandler(_eventAggregator);
		_singleInstanceChecker = new SingleInstanceGuard();
		_additionalDataList = new Dictionary<string, string>();
	}

	/// <summary>
	/// Runs the application.
	/// </summary>
	public void Run()
	{
		try
		{
			Log.D("+run");
			if (!ActivateApp())
			{
				Log.I("-activation declined, run");
				return;
			}

			ComposeCatalogParts();
			ComposeApplicationServices();
			ComposeSessionTimestamp();
			// Authentication needs the composed container and the analytics logger. A declined
			// sign-in returns before any module starts or any window opens.
			if (!GetExportedValue<IChanalyzerAuthenticationService>().CanRunApp())
			{
				return;
			}

			// Modules are initialized only after sign-in, and the command line is checked before
			// the main form exists.
			InitializeModules();
			new CommandLineValidator().Validate();
			LaunchApplication();
			Log.D("-run");
		}
		catch (ObjectDisposedException ode)
		{
			Log.F("Objected disposed while running Chanalyzer: \r\n{0}", ode.ToString());
		}
		catch (System.Reflection.TargetInvocationException tie)
		{
			Log.F("Unhandled exception in Chanalyzer application: \r\n\r\n{0}", tie.ToString());
		}
		catch (ValidationException ve)
		{
			Log.F("{1}: \r\n\r\n{0}", ve.ToString(), ve.GetValidationMessage());
			// Validation failures are logged and then rethrown. The other caught exceptions end
			// the run after logging, but the outcome is still reported in the finally block.
			throw;
		}
		finally
		{
			// Runs on every exit path, including the early returns for a second instance or a
			// failed sign-in. The usage report is sent only when the analytics logger was already
			// composed, so those early exits report nothing.
			OnApplicationRun(_chanalyzerExceptionHandler.ItsErrorOccurredFlag);
		}
	}

	/// <summary>
	/// Reports the outcome of the run.
	/// </summary>
	private void OnApplicationRun(bool i_errorOccourred)
	{
		if (_unilyticsLogger != null)
		{
			// Add throws if "error_occurred" is already a key, so this must run once per
			// bootstrapper and no collector may supply that key.
			_additionalDataList.Add("error_occurred", i_errorOccourred.ToString());
			_unilyticsLogger.LogAsync("ApplicationRun", _additionalDataList, null);
		}
	}

	/// <summary>
	/// Activates this instance.
	/// </summary>
	/// <returns>Whether to continue running the application</returns>
	private bool ActivateApp()
	{
		// If another copy is already running, it is brought forward and this process stops before
		// any service is composed.
		if (_singleInstanceChecker.TryActivateExisting())
		{
			return false;
		}

		// These Windows Forms settings must be applied before any window or control is created, so
		// they come before composition.
		Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		return true;
	}

	/// <summary>
	/// Composes the catalog parts.
	/// </summary>
	private void ComposeCatalogParts()
	{
		try
		{
			_aggreagteCatalog = new AggregateCatalog();
			// In this build the assemblies named here are Chanalyzer.exe and RalnoVan.dll, and MEF keeps every copy of a
			// part (a second copy of an export breaks the first query for it): each assembly is added once, and the
			// settings accessor's own catalog only when its assembly is not among them.
			Assembly[] assemblies =
			{
				Assembly.GetExecutingAssembly(),
				typeof(IProxyConfigurationService).Assembly,
				typeof(WindowsDispatcherTimer).Assembly,
				typeof(IWiFiDataEmitter).Assembly,
				typeof(WlanScanner).Assembly,
				typeof(WiSpyDeviceStore).Assembly,
				typeof(HidApiDeviceMonitor).Assembly,
				typeof(LibDevice).Assembly,
				typeof(IChanalyzerAuthenticationService).Assembly,
				typeof(IChanalyzerBootstrapper).Assembly,
				typeof(ChanalyzerWiFiDataDirector).Assembly,
				typeof(SweepDeviceFilter).Assembly,
				typeof(ILicenseService).Assembly,
				typeof(IWindowsLicenseRegistrationHandler).Assembly,
				typeof(IUnilyticsLogger).Assembly,
				typeof(SystemInfoCollector).Assembly,
				typeof(IWebRequester).Assembly
			};
			foreach (Assembly assembly in assemblies.Distinct())
			{
				_aggreagteCatalog.Catalogs.Add(new AssemblyCatalog(assembly));
			}

			if (!assemblies.Contains(typeof(SettingsAccessor).Assembly))
			{
				_aggreagteCatalog.Catalogs.Add(new TypeCatalog(typeof(SettingsAccessor)));
			}
		}
		catch (FileNotFoundException e)
		{
			// A missing assembly leaves the catalog partly built. Exports from assemblies after
			// the failing one are then absent when the container is created.
			Log.F("Composition failure in ChanalyzerBootstrapper\r\n" + e.ToString());
		}
	}

	/// <summary>
	/// Gets the exported value.
	/// </summary>
	private T GetExportedValue<T>()
	{
		return _compositionContainer.GetExportedValue<T>();
	}

	/// <summary>
	/// Launches the application.
	/// </summary>
	private void LaunchApplication()
	{
		_mainFormCoordinator = GetExportedValue<MainFormCoordinator>();
		_mainFormCoordinator.AddChangeHandler(new EventHandler(OnFirstVisibleChange));
		_mainFormCoordinator.CreateMainForm();
	}

	/// <summary>
	/// Initializes the exported modules.
	/// </summary>
	private void InitializeModules()
	{
		foreach (IModule module in _compositionContainer.GetExportedValues<IModule>())
		{
			module.Initialize();
		}
	}

	/// <summary>
	/// Composes the application services.
	/// </summary>
	private void ComposeApplicationServices()
	{
		// The container is created without ownership of the catalog, and only the container is
		// disposed in Dispose.
		_compositionContainer = new CompositionContainer(_aggreagteCatalog);
		// Captures the calling thread's synchronization context, so Run is expected to be called
		// from the UI thread.
		ExceptionDispatcher.Initialize(_eventAggregator, SynchronizationContext.Current);
		_compositionContainer.ComposeExportedValue<IEventAggregator>(_eventAggregator);

		// Order matters here. The opt-in state is synchronized before the analytics logger is
		// initialized, and the logger exists before the Ninject bindings below hand it out as a
		// constant.
		ComposeLegacySdSweep();
		ComposeDataPaths();
		SynchronizeOptInState();
		ComposeUnilyticsServices();
		ComposeAuthenticationServices();

		// A constant binding shares the single MEF-composed instance with Ninject-resolved code
		// instead of creating a second one.
		NinjectKernel.Bind<IUnilyticsLogger>().ToConstant<IUnilyticsLogger>(_unilyticsLogger);
		NinjectKernel.Bind<IChanalyzerAuthenticationService>().ToConstant<IChanalyzerAuthenticationService>(this.GetExportedValue<IChanalyzerAuthenticationService>());

		AccessPointStore accessPointStore = new AccessPointStore(_eventAggregator, GetExportedValue<IAppSettingsAccessor>());
		// Its imports satisfied, the store subscribes to the Wi-Fi data director's batches.
		_compositionContainer.SatisfyImportsOnce(accessPointStore);
		_compositionContainer.ComposeExportedValue<IAccessPointStore>(accessPointStore);
		// The store is registered under both its interface and its concrete type so imports of
		// either receive the same instance.
		_compositionContainer.ComposeExportedValue(accessPointStore);

		NinjectKernel.Bind<ISiteTopologyService>().ToConstant<ISiteTopologyService>(this.GetExportedValue<ISiteTopologyService>());
		NinjectKernel.Bind<IRoomSnapshotService>().ToConstant<IRoomSnapshotService>(this.GetExportedValue<IRoomSnapshotService>());
		NinjectKernel.Bind<ISnapshotSessionService>().ToConstant<ISnapshotSessionService>(this.GetExportedValue<ISnapshotSessionService>());
		NinjectKernel.Bind<string>().ToConstant<string>("UserManual.pdf").Named("UserManualFilePath");

		// The sweep device classes read the program's event aggregator and settings here as they are made
		// (SweepDeviceManager below, a SweepLogger for each device), so both are set before.
		ApplicationController.ItsInstance.ItsEventAggregator = NinjectKernel.Get<IStickyEventAggregator>();
		ApplicationController.ItsInstance.ItsAppSettingsAccessor = GetExportedValue<IAppSettingsAccessor>();
		ComposeServiceContainers();
		// This binding comes after the service containers are composed and the Ninject modules are
		// loaded.
		NinjectKernel.Bind<SweepDeviceManager>().ToConstant<SweepDeviceManager>(this.GetExportedValue<SweepDeviceManager>());
	}

	/// <summary>
	/// Binds the wifi and sweep device service containers.
	/// </summary>
	private void ComposeServiceContainers()
	{
		ISweepDeviceServicesContainer sweepDeviceServices = this.GetExportedValue<ISweepDeviceServicesContainer>();
		WifiServicesContainer wifiServices = this.GetExportedValue<WifiServicesContainer>();
		AppBindingsModule appBindingsModule = new AppBindingsModule();
		// The modules are loaded before the extra bindings are added. The lambdas capture the
		// instances resolved above, so every request returns the same containers.
		NinjectKernel.Load(new INinjectModule[] { appBindingsModule, new LocalServicesModule(), new RalnoVan.Player.VisualizationModule() });
		appBindingsModule.Bind<WifiServicesContainer>().ToMethod(context => wifiServices);
		appBindingsModule.Bind<ISweepDeviceServicesContainer>().ToMethod(context => sweepDeviceServices);
	}

	/// <summary>
	/// Composes the authentication services.
	/// </summary>
	private void ComposeAuthenticationServices()
	{
		// The registry paths of the stored and the enterprise licence, which the sign-in service and the
		// licence handlers import.
		_compositionContainer.ComposeExportedValue<string>(LicenseMagicStrings.STORED_LICENSE_REGISTRY_PATH, MagicStrings.Registry.LOCAL_MACHINE_REGISTRY_PREFIX + MagicStrings.Registry.STORED_LICENSE_REGISTRY_SUFFIX);
		_compositionContainer.ComposeExportedValue<string>(LicenseMagicStrings.ENTERPRISE_REGISTRY_PATH_KEY, MagicStrings.Registry.LOCAL_MACHINE_REGISTRY_PREFIX + MagicStrings.Registry.ENTERPRISE_REGISTRY_SUFFIX);
		ChanalyzerTokenRepository tokenRepository = new ChanalyzerTokenRepository(GetExportedValue<RalnoVan.Infrastructure.Interfaces.IRegistryIO>());
		AuthServer authServer = new AuthServer("https://auth.example/", GetAuthClientId(), "<client-secret>");
		AuthenticationService<User> authenticationService = new AuthenticationService<User>(tokenRepository, authServer, null);
		// The current user is read once at composition, so importers get a snapshot taken before
		// sign-in runs.
		User user = authenticationService.CurrentUser();
		_compositionContainer.ComposeExportedValue<ChanalyzerTokenRepository>(tokenRepository);
		_compositionContainer.ComposeExportedValue<AuthenticationService<User>>(authenticationService);
		_compositionContainer.ComposeExportedValue<User>(user);
		ComposeServiceLocator(_compositionContainer);
	}

	/// <summary>
	/// The licence handler takes the network connection service from the service locator when the sign-in gate
	/// initializes it (AppFactory), so the service is composed and the locator is set over the container.
	/// </summary>
	internal static void ComposeServiceLocator(CompositionContainer container)
	{
		container.ComposeExportedValue<INetworkConnectionService>(new NetworkConnectionService());
		MefServiceLocatorAdapter serviceLocator = new MefServiceLocatorAdapter(container);
		ServiceLocator.SetLocatorProvider(() => serviceLocator);
	}

	/// <summary>
	/// Composes the data paths.
	/// </summary>
	private void ComposeDataPaths()
	{
		// These are relative paths, so they resolve against the process's working directory.
		string reportsDirectory = Path.Combine("Chanalyzer", "Data", "Reports");
		_compositionContainer.ComposeExportedValue<string>("ReportsDirectory", reportsDirectory);
		string recordingsDirectory = Path.Combine("Chanalyzer", "Data", "Recordings");
		_compositionContainer.ComposeExportedValue<string>("RecordingsDirectory", recordingsDirectory);
		// The trace log's file name, which the program's module's TraceTextFileLoggerHandler imports.
		_compositionContainer.ComposeExportedValue<string>(TraceTextFileLoggerHandler.TRACE_LOG_FILENAME_KEY, "Chanalyzer.log");
	}

	/// <summary>
	/// Composes the session timestamp.
	/// </summary>
	private void ComposeSessionTimestamp()
	{
		DateTime now = DateTime.Now;
		// With the invariant culture, a start at 14:05:09 on 3 March 2024 gives
		// "Session_20240303_140509". Sessions started within the same second get the same name.
		string timestamp = now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
		string sessionName = "Session_" + timestamp;
		_compositionContainer.ComposeExportedValue<string>("SessionName", sessionName);
		// The live stores (their one connection) record the session into a recording of that name in
		// the recordings folder.
		((SqliteConnection)NinjectKernel.Get<IDataStoreConnection>()).ItsLiveDataPath =
			Path.Combine(_compositionContainer.GetExportedValue<string>("RecordingsDirectory"), sessionName + ".wsx");
	}

	/// <summary>
	/// Composes the unilytics services.
	/// </summary>
	private void ComposeUnilyticsServices()
	{
		ChanalyzerAppInfo appInfo = _compositionContainer.GetExportedValue<ChanalyzerAppInfo>();
		_unilyticsLogger = _compositionContainer.GetExportedValue<IUnilyticsLogger>();
		// The final argument, 3u, is passed to the client as given.
		IUnilyticsLoggerClient loggerClient = new UnilyticsLoggerClient(new Uri("https://analytics.example/"), appInfo.Version, 3u);
		_unilyticsLogger.Use(loggerClient, null);
	}

	/// <summary>
	/// Composes the legacy sd sweep.
	/// </summary>
	private void ComposeLegacySdSweep()
	{
		_compositionContainer.ComposeExportedValue<string>("SpectrumDevice", WifiConstants.SdWifiServices);
		_compositionContainer.ComposeExportedValue<string>("SpectrumDeviceExe", WifiConstants.SdWifiExe);
	}

	/// <summary>
	/// Syncs the opt-in state with the settings file.
	/// </summary>
	private void SynchronizeOptInState()
	{
		_optInStateSynchronizer = this.GetExportedValue<OptInStateSynchronizer>();
		string settingsFilePath = Path.Combine("Chanalyzer", "Settings", "optin.xml");
		_optInStateSynchronizer.Synchronize(settingsFilePath);
	}

	/// <summary>
	/// Called when first visible becomes true.
	/// </summary>
	/// <param name="sender"></param>
	/// <param name="e"></param>
	private void OnFirstVisibleChange(object sender, EventArgs e)
	{
		// The handler is removed first so the collectors are gathered only on the first visibility
		// change. Removal with a fresh delegate works because delegates to the same method on the
		// same target compare equal.
		_mainFormCoordinator.RemoveChangeHandler(new EventHandler(OnFirstVisibleChange));
		foreach(IAppDataCollector appDataCollector in _compositionContainer.GetExportedValues<IAppDataCollector>())
		{
			// Union on key/value pairs followed by ToDictionary throws when two sources give the
			// same key with different values. Identical pairs collapse into one.
			_additionalDataList = _additionalDataList.Union(appDataCollector.AdditionalDataDictionary).ToDictionary(pair => pair.Key, pair => pair.Value);
		}
	}

	public void Dispose()
	{
		if (_compositionContainer != null)
		{
			_compositionContainer.Dispose();
		}

		// This guard always exists after construction, unlike the container, which is created only
		// when activation goes ahead.
		_singleInstanceChecker.Dispose();

		Log.I("Bootstrapper: Disposed called on {0}", GetType().Name);
	}
}
