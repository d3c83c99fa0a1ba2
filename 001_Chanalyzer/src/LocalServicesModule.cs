using Chanalyzer.Properties;
using Ninject;
using Ninject.Modules;
using RalnoVan.Local.Wifi;
using RalnoVan.Model.Interface;

/// <summary>
/// The bootstrapper loads this module after AppBindingsModule. 060 WifiLogger asks the kernel for its data
/// model by the name its hidden lookup gives (an opaque key), which AppBindingsModule does not bind, so this
/// module binds that name to the Wi-Fi model AppBindingsModule binds (the same instance). No other caller asks
/// the kernel for a binding that AppBindingsModule, EventAndSettingsModule, 026 VisualizationModule (loaded
/// beside it: the sweep-device model "Sweep", IOutlineController) or the bootstrapper's own constants do not
/// already make.
/// </summary>
internal sealed class LocalServicesModule : NinjectModule
{
    public override void Load()
    {
        Bind<IDataModel>().ToMethod(context => context.Kernel.Get<IDataModel>(Settings.Default.DataStoreType))
            .Named(ResourceDecoder.GetStringFromTable(9870));
    }
}
