using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Bootup;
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
        /// The signed-in user and the service that signed them in, for the parts that ask who is signed in, and where
        /// the licence service keeps the stored licence (the program's machine key, as Chanalyzer's start names it).
        /// </summary>
        protected override void ConfigureContainer() {
            base.ConfigureContainer();
            Container.ComposeExportedValue(_user);
            Container.ComposeExportedValue(_authenticationService);
            Container.ComposeExportedValue(LicenseMagicStrings.STORED_LICENSE_REGISTRY_PATH,
                ProMagicStrings.Registry.APP_LOCAL_MACHINE_REGISTRY_PREFIX + MagicStrings.Registry.STORED_LICENSE_REGISTRY_SUFFIX);
        }
    }
}
