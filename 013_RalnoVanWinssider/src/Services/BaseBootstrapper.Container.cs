using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Winssider.Services
{
    public abstract partial class BaseBootstrapper
    {
        /// <summary>
        /// The container holds the program's one event aggregator from the start: the base bootstrapper's
        /// BootDependencies and every part take it from there. The access point store, the source of the
        /// network groups, is built by hand over it, as the Mac programs' bootstrapper builds it.
        /// </summary>
        protected override CompositionContainer CreateContainer()
        {
            CompositionContainer container = base.CreateContainer();
            container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            AccessPointStore.Compose(container);
            return container;
        }
    }
}
