using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Reflection;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Inssider.Resources;
using RalnoVan.Model.Interface;
using RalnoVan.Provisioning.Models;
using RalnoVan.LicenseModule;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Provisioning.Services;

namespace RalnoVan.Monolith.Windows {
    internal sealed partial class ProBootstrapper {
        private readonly AuthenticationService<User> _authenticationService;
        private readonly User _user;

        /// <summary>
        /// Made by App.OnStartup only for a signed-in, paid user.
        /// </summary>
        internal ProBootstrapper(AuthenticationService<User> authenticationService, User user) {
            _authenticationService = authenticationService;
            _user = user;
            _sqliteConnection = new SqliteConnection();
            _dataDirectory = PathHelpers.CombineWithLocalAppDataPath(Path.Combine("RalnoVan, LLC", "Chanalyzer 6"));
        }

        /// <summary>
        /// The container holds the program's one event aggregator from the start: the base bootstrapper's
        /// BootDependencies and every part take it from there.
        /// </summary>
        protected override CompositionContainer CreateContainer() {
            CompositionContainer container = base.CreateContainer();
            _eventAggregator = new EventAggregator();
            container.ComposeExportedValue<IEventAggregator>(_eventAggregator);
            return container;
        }

        /// <summary>
        /// This program's parts, then the library's.
        /// </summary>
        protected override void ConfigureAggregateCatalog() {
            AggregateCatalog.AddAssemblyOnce(Assembly.GetExecutingAssembly());
            base.ConfigureAggregateCatalog();
        }

        /// <summary>
        /// The signed-in user and the service that signed them in, for the parts that ask who is signed in; where the
        /// licence services keep the stored and the enterprise licence (the program's machine key, as Chanalyzer's start
        /// names them); the loggers' file names (as the Winssider editions compose them); the one SQLite connection the
        /// sweep store opens the recordings with; and the folder of the program's local data, where the cloud alias
        /// service keeps its cache (named as its registry key).
        /// </summary>
        protected override void ConfigureContainer() {
            base.ConfigureContainer();
            Container.ComposeExportedValue(_user);
            Container.ComposeExportedValue(_authenticationService);
            Container.ComposeExportedValue(LicenseMagicStrings.STORED_LICENSE_REGISTRY_PATH,
                ProMagicStrings.Registry.APP_LOCAL_MACHINE_REGISTRY_PREFIX + MagicStrings.Registry.STORED_LICENSE_REGISTRY_SUFFIX);
            Container.ComposeExportedValue(LicenseMagicStrings.ENTERPRISE_REGISTRY_PATH_KEY,
                ProMagicStrings.Registry.APP_LOCAL_MACHINE_REGISTRY_PREFIX + MagicStrings.Registry.ENTERPRISE_REGISTRY_SUFFIX);
            Container.ComposeExportedValue(ExceptionLogger.LOG_FILENAME_KEY, InssiderMagicStrings.EXCEPTION_LOG_FILE_NAME_PREFIX);
            Container.ComposeExportedValue(TraceTextFileLoggerHandler.TRACE_LOG_FILENAME_KEY, InssiderMagicStrings.TRACE_LOG_FILE_NAME_PREFIX);
            Container.ComposeExportedValue<IDataStoreConnection>(_sqliteConnection);
            Container.ComposeExportedValue(_dataDirectory);
        }
    }
}
