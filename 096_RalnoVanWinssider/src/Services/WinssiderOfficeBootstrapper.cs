using System.ComponentModel.Composition;
using System.Reflection;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Inssider.Resources;
using RalnoVan.LicenseModule;
using RalnoVan.Model.Interface;

namespace RalnoVan.Winssider.Services
{
    /// <summary>
    /// Starts the Office edition: the Prism bootstrapper over the library's parts, with the modules of this edition.
    /// </summary>
    public class WinssiderOfficeBootstrapper : BaseBootstrapper
    {
        /// <summary>
        /// The modules of this edition (ModuleDefinition's scanner and analyzer guids, then WinssiderOfficeModuleDefinition,
        /// then the tour's UserOnboardingModuleDefinition).
        /// </summary>
        private static readonly string[] SupportedModulesGuids =
        {
            "5E61CFE0-A618-94E4-6A94-15DDDBF9A9E6",
            "7550093C-F499-42EA-91F4-0F0BB407B2A4",
            "D1C761B6-96F0-4829-9FAC-B89B79E1267A",
            "5E0CEFAF-4BD7-4BD4-AA02-2615FC44B30B"
        };

        /// <summary>
        /// This program's own parts (its app information and licence service), then the library's.
        /// </summary>
        protected override void ConfigureAggregateCatalog()
        {
            AggregateCatalog.AddAssemblyOnce(Assembly.GetExecutingAssembly());
            base.ConfigureAggregateCatalog();
        }

        protected override void ConfigureContainer()
        {
            base.ConfigureContainer();
            Container.ComposeExportedValue<IModuleLoader>(new ModuleLoader(SupportedModulesGuids));
            ComposeAnalyticsKeys();
            ComposeLoggers();
            ComposeLicenseRegistryPaths();
            // The SQLite connection the Wi-Spy recording (the Recording menu's and Export...'s store) opens its files with,
            // as the Monolith's and InssiderPro's bootstrappers compose it.
            Container.ComposeExportedValue<IDataStoreConnection>(new SqliteConnection());
        }

        /// <summary>
        /// The registry paths the licence deactivation clears (056 DeactivationWindowViewModel). The program's code holds
        /// no path of its own for them, so each is an opaque key: its own name.
        /// </summary>
        private void ComposeLicenseRegistryPaths()
        {
            Container.ComposeExportedValue(LicenseMagicStrings.STORED_LICENSE_REGISTRY_PATH, LicenseMagicStrings.STORED_LICENSE_REGISTRY_PATH);
            Container.ComposeExportedValue(LicenseMagicStrings.ENTERPRISE_REGISTRY_PATH_KEY, LicenseMagicStrings.ENTERPRISE_REGISTRY_PATH_KEY);
        }

        /// <summary>
        /// No analytics keys ship with this build, so none are composed.
        /// </summary>
        protected override void ComposeAnalyticsKeys()
        {
        }

        /// <summary>
        /// The loggers are MEF parts of the library (ExceptionLogger, TraceTextFileLoggerHandler) that the modules import;
        /// their log file names are the program's.
        /// </summary>
        protected override void ComposeLoggers()
        {
            Container.ComposeExportedValue(ExceptionLogger.LOG_FILENAME_KEY, InssiderMagicStrings.EXCEPTION_LOG_FILE_NAME_PREFIX);
            Container.ComposeExportedValue(TraceTextFileLoggerHandler.TRACE_LOG_FILENAME_KEY, InssiderMagicStrings.TRACE_LOG_FILE_NAME_PREFIX);
        }
    }
}
