using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Winssider.Services
{
    public abstract partial class BaseBootstrapper
    {
        /// <summary>
        /// The container holds the program's one event aggregator from the start: the base bootstrapper's
        /// BootDependencies and every part take it from there.
        /// </summary>
        protected override CompositionContainer CreateContainer()
        {
            CompositionContainer container = base.CreateContainer();
            container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            return container;
        }
    }
}
