/*
 * Registers the visualization controllers, views and data model with Ninject. Singleton bindings
 * share one instance per kernel. The unscoped bindings for playback views, density views and
 * density controllers create a new instance on each resolve.
 */
using RalnoVan.Controller;
using RalnoVan.Interface;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.SweepDeviceBase.Interfaces;
using RalnoVan.View;
using RalnoVan.WiFi;
using Ninject;
using Ninject.Modules;

namespace RalnoVan.Player
{
    public class VisualizationModule : NinjectModule
    {
        public override void Load()
        {
            Bind<WaterfallController>().To<WaterfallController>().InSingletonScope();
            Bind<WaterfallView>().To<WaterfallView>().InSingletonScope();
            Bind<OutlineController>().ToSelf().InSingletonScope();
            // IOutlineController resolves to the same singleton instance as OutlineController.
            Bind<IOutlineController>().ToMethod(x => x.Kernel.Get<OutlineController>()).InSingletonScope();
            Bind<PlaybackUserControl>().To<PlaybackUserControl>().InSingletonScope();
            Bind<PlaybackController>().To<PlaybackController>().InSingletonScope();
            Bind<ActiveWaterfallPlaybackController>().To<ActiveWaterfallPlaybackController>();
            Bind<WaterfallPlaybackView>().To<WaterfallPlaybackView>();
            Bind<AbstractDensityController>().To<AbstractDensityController>();
            Bind<DensityView>().To<DensityView>();
            Bind<UtilizationController>().To<UtilizationController>().InSingletonScope();
            Bind<UtilizationView>().To<UtilizationView>().InSingletonScope();
            // This binding is keyed by the sweep-device description string, so lookups must pass
            // that same name.
            Bind<IDataModel>().To<SweepDeviceDataModel>().InSingletonScope().Named(DataModelType.SweepDevice.GetDescription());
            Bind<SweepDeviceDensityDataProcessor>().To<SweepDeviceDensityDataProcessor>();
            // Two ISweepDeviceComponent bindings are registered: the outline controller and the
            // sweep-device data model. Resolving the interface as a collection yields both
            // singletons.
            Bind<ISweepDeviceComponent>().ToMethod((ctx) => { return ctx.Kernel.Get<OutlineController>(); });
            Bind<ISweepDeviceComponent>().ToMethod((ctx) => { return (SweepDeviceDataModel) ctx.Kernel.Get<IDataModel>(DataModelType.SweepDevice.GetDescription()); });
        }
    }
}
