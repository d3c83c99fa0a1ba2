/*
 * Builds a MEF composition container for the sign-in window. Run creates an aggregate catalog,
 * fills it with assembly catalogs and wraps it in a container. It then exports the given
 * authentication service and user as values, resolves the AuthWindowController from the container
 * and fills this object's own imports. Every step reads or writes the shared catalog and container
 * fields, so the steps must run in Run's order, and Satisfy works only after Run.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Reflection;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.Infrastructure.Services;
using RalnoVan.InssiderPlus.Mac.Controllers;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;

namespace RalnoVan.InssiderPlus.Mac
{
    public class AuthenticationBootstrapper
    {
        readonly AuthenticationService<User> _itsAuthenticationService;
        readonly User _itsUser;
        CompositionContainer _itsContainer;
        AggregateCatalog _catalog;
        AuthWindowController _itsAuthWindowController;

        public AuthWindowController ItsAuthWindowController
        {
            get { return _itsAuthWindowController; }
            private set { _itsAuthWindowController = value; }
        }

        public AuthenticationBootstrapper(AuthenticationService<User> authenticationService,
                                                                    User user)
        {
            _itsAuthenticationService = authenticationService;
            _itsUser = user;
        }

        /// <summary>
        /// Order matters: ConfigureAggregateCatalog adds to the catalog created just before it. The
        /// controller is resolved only after the service and user values are exported, so they are
        /// available to its imports.
        /// </summary>
        public virtual void Run()
        {
            CreateAggregateCatalog();
            ConfigureAggregateCatalog();
            CreateCompositeContainer();
            BeginComposition();
            Satisfy(this);
        }

        void BeginComposition()
        {
            _itsContainer.ComposeExportedValue(_itsAuthenticationService);
            _itsContainer.ComposeExportedValue(_itsUser);
            _itsContainer.ComposeExportedValue<IEventAggregator>(new EventAggregator());

            // GetExportedValue throws unless the container finds exactly one AuthWindowController
            // export.
            ItsAuthWindowController =
                _itsContainer.
                    GetExportedValue<AuthWindowController>();
        }

        void CreateCompositeContainer()
        {
            _itsContainer = new CompositionContainer(_catalog);

            var eventAggregator = new EventAggregator();

            // The Mac UI dispatcher becomes this aggregator's default dispatcher before the
            // aggregator is exported into the container.
            eventAggregator.
                RegisterDefaultDispatcher(new MonoMacUIDispatcher());

            _itsContainer.ComposeExportedValue<IEventAggregator>(eventAggregator);
        }

        /// <summary>
        /// Virtual, so a subclass can change which assemblies are scanned for exports.
        /// </summary>
        protected virtual void ConfigureAggregateCatalog()
        {
            _catalog.Catalogs.
                Add(
                    new AssemblyCatalog(Assembly.GetExecutingAssembly()));

            _catalog.Catalogs.
                Add(
                    new AssemblyCatalog(typeof(QaService).Assembly));

            // The shared Mac assembly holds both QaService and User here: each assembly is added once.
            if (typeof(User).Assembly != typeof(QaService).Assembly)
            _catalog.Catalogs.
                Add(
                    new AssemblyCatalog(typeof(User).Assembly));
        }

        void CreateAggregateCatalog()
        {
            _catalog = new AggregateCatalog();
        }

        /// <summary>
        /// Fills the imports of any object from the container; before Run the container field is
        /// null, so this throws.
        /// </summary>
        public void Satisfy(object part)
        {
            _itsContainer.ComposeParts(part);
        }
    }
}
