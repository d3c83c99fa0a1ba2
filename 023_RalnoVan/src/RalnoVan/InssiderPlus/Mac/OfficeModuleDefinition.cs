/*
 * MEF-exported module whose OnImportsSatisfied, called once its imports are set, composes the
 * office UI, runs base setup, hands the event aggregator to CAvailableDispatcher, then opens the
 * device store.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.Inssider.Mac.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.WiSpy.Services;

namespace RalnoVan.InssiderPlus.Mac
{
    [Export]
    public class OfficeModuleDefinition : BaseModuleDefinition
    {
        [Import]
        private WiSpyDeviceStore _deviceStore;
        [Import]
        private OfficeUIComposer _uiComposer;

        public override void OnImportsSatisfied()
        {
            _uiComposer.Compose();
            base.OnImportsSatisfied();
            CAvailableDispatcher.Dispatch(_eventAggregator);
            _deviceStore.Open(null);
        }
    }
}
