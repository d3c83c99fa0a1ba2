using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Inssider.Windows;
using RalnoVan.Tonic.SweepDevice.Interfaces;

namespace RalnoVan.InssiderPro
{
    /// <summary>
    /// The program's module (049's base, with its loggers, Wi-Fi data services and menu service): once its
    /// imports are satisfied, Initialize composes the main screen and, as the Monolith's module does, opens the
    /// sweep device store, whose monitors announce the analyzers they find to the sweep device manager. It carries
    /// 049's inSSIDer module guid, which the program's module loader (ProBootstrapper) supports.
    /// </summary>
    [RalnoVanModule(typeof(ProModuleDefinition), Guid = InssiderGuid)]
    public class ProModuleDefinition : ModuleDefinition
    {
        [Import]
        private ProUIComposer _uiComposer;

        [Import]
        private ISweepDeviceStore _sweepDeviceStore;

        protected override void ComposeUI()
        {
            _uiComposer.Compose();
            _sweepDeviceStore.Open();
        }
    }
}
