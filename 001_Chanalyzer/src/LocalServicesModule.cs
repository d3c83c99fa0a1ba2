using Ninject.Modules;

/// <summary>
/// The bootstrapper loads this module after AppBindingsModule. No caller in the code base asks the
/// kernel for a binding that AppBindingsModule, EventAndSettingsModule, 026 VisualizationModule (loaded
/// beside it: the sweep-device model "Sweep", IOutlineController) or the bootstrapper's own
/// constants do not already make, so it adds none.
/// </summary>
internal sealed class LocalServicesModule : NinjectModule
{
    public override void Load()
    {
    }
}
