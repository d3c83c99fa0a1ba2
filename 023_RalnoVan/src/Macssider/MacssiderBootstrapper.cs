using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Mac.Services;
using RalnoVan.NetworksPresenter.Mac;
using RalnoVan.Infrastructure;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Services;
using Microsoft.Practices.ServiceLocation;

namespace Macssider
{
    public class MacssiderBootStrapper : MacBootstrapper
    {

        /// <summary>
        /// Extends the base catalog so exports from this assembly and from the data-provider and
        /// service-locator assemblies are found.
        /// </summary>
        protected override AggregateCatalog CreateCatalog()
        {
            var catalog = base.CreateCatalog();

            catalog.Catalogs.Add(new AssemblyCatalog(typeof(MacssiderModuleDefinition).Assembly));
            // Each assembly is added once; adding the same assembly twice would duplicate its
            // exports and could break single-instance imports.
            // NetworkDataProvider is built into the shared Mac assembly here, which the base catalog holds already.
            if (typeof(NetworkDataProvider).Assembly != typeof(MacBootstrapper).Assembly) catalog.Catalogs.Add(new AssemblyCatalog(typeof(NetworkDataProvider).Assembly));            catalog.Catalogs.Add(new AssemblyCatalog(typeof(ServiceLocator).Assembly));                     return catalog;
        }
    }
}
