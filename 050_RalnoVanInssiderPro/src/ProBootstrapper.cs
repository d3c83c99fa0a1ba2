using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using RalnoVan.Cloud;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Inssider.Resources;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Model.Interface;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;

namespace RalnoVan.InssiderPro
{
    /// <summary>
    /// The product's bootstrapper, made by <see cref="ProProductSelector"/> for a signed-in, paid user: the
    /// Prism bootstrapper over this program's and the library's parts, with the scanner and network list
    /// modules.
    /// </summary>
    public sealed class ProBootstrapper : BaseBootstrapper
    {
        /// <summary>
        /// The modules of this program (WlanModuleDefinition; NetworksPresenterModuleDefinition and the program's
        /// ProModuleDefinition, which carry 049's inSSIDer module guid).
        /// </summary>
        private static readonly string[] SupportedModulesGuids =
        {
            "7550093C-F499-42EA-91F4-0F0BB407B2A4",
            "5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6"
        };

        private readonly AuthenticationService<User> authService;
        private readonly User user;
        private string cacheFolder;

        internal ProBootstrapper(AuthenticationService<User> authService, User user)
        {
            this.authService = authService;
            this.user = user;
        }

        /// <summary>
        /// No analytics key ships with this build.
        /// </summary>
        protected override string ItsAmplitudeApiKey => null;

        /// <summary>
        /// The program's own registry key, where its sign-in token is kept too (InssiderProTokenRepository).
        /// </summary>
        protected override string ItsOptInRegistryPath => @"SOFTWARE\RalnoVan\InssiderPro";

        protected override void ConfigureAggregateCatalog()
        {
            base.AggregateCatalog.Catalogs.Add(new AssemblyCatalog(Assembly.GetExecutingAssembly()));
            base.ConfigureAggregateCatalog();
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
            Container.ComposeExportedValue<IModuleLoader>(new ModuleLoader(SupportedModulesGuids));
            Container.ComposeExportedValue(this.user);
            // The sign-in service that gave the user, and its token store: the token updater, the message
            // receiver and the web requests sign with them.
            Container.ComposeExportedValue(this.authService);
            Container.ComposeExportedValue(this.authService.ItsTokenRepository);
            // The cloud alias service keeps its cache in the program's folder of the user's local application
            // data (named as its registry key); so does the cloud session.
            this.cacheFolder = PathHelpers.CombineWithLocalAppDataPath(Path.Combine("RalnoVan", "InssiderPro"));
            Container.ComposeExportedValue(this.cacheFolder);
            // The SQLite connection the sweep device's recording opens its files with (the composer's sweep device
            // manager and scanner controller rest on it), as the Monolith's bootstrapper composes it.
            Container.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
            // Room snapshots are taken only for this user's snapshot entitlement.
            SnapshotHelper.ItsUser = this.user;
            ComposeLoggers();
        }

        /// <summary>
        /// Once the modules have composed the main screen, the user's cloud session starts.
        /// </summary>
        protected override void InitializeModules()
        {
            base.InitializeModules();
            ProCloudSession.Start(Container, this.user, this.cacheFolder);
        }

        /// <summary>
        /// The loggers are MEF parts of the library (ExceptionLogger, TraceTextFileLoggerHandler) that the modules
        /// import; each takes its file name from the container, as the Winssider editions compose them.
        /// </summary>
        protected override void ComposeLoggers()
        {
            Container.ComposeExportedValue(ExceptionLogger.LOG_FILENAME_KEY, InssiderMagicStrings.EXCEPTION_LOG_FILE_NAME_PREFIX);
            Container.ComposeExportedValue(TraceTextFileLoggerHandler.TRACE_LOG_FILENAME_KEY, InssiderMagicStrings.TRACE_LOG_FILE_NAME_PREFIX);
        }
    }
}
