/*
 * Registers settings access, event aggregation and application properties as kernel-wide
 * singletons. IEventAggregator is forwarded to the sticky aggregator, so both interfaces hand out
 * one shared object.
 */
using RalnoVan;
using RalnoVan.Chrome;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Interface;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.Resources;
using Ninject;
using Ninject.Modules;

internal sealed class EventAndSettingsModule : NinjectModule
{
    #region Public Methods

    public override void Load()
    {
        #region Singletons Needed Across Mulitple Instantitions (MGINTL3-655)

        Bind<IAppSettingsAccessor>().To<SettingsAccessor>()
            .InSingletonScope();

        Bind<IStickyEventAggregator>().To<StickyEventAggregator>()
            .InSingletonScope();

        // The factory method asks the kernel for the IStickyEventAggregator singleton, so events
        // published through either interface reach the same subscribers.
        Bind<IEventAggregator>()
            .ToMethod(context => context.Kernel.Get<IStickyEventAggregator>())
            .InSingletonScope();

        Bind<IApplicationProperties>().To<ApplicationProperties>()
            .InSingletonScope();

        #endregion Singletons Needed Across Mulitple Instantitions (MGINTL3-655)
    }

    #endregion Public Methods
}
