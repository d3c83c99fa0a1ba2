/*
 * Once its imports are filled in, this exported module composes the Office UI and then runs the
 * base setup. It then calls CAvailableDispatcher.Dispatch with the event aggregator and finally
 * opens the imported device store with a null argument.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.WiSpy.Services;
using AppKit;
using Inssider.Filters.Mac.Controllers;
using RalnoVan.Inssider.Mac.Services;
using RalnoVan.Inssider.Office.Services;

namespace Macssider
{
    [Export]
    public class OfficeModuleDefinition : BaseModuleDefinition
    {
        [Import] private WiSpyDeviceStore _devices;
        [Import] private OfficeUIComposer _uiComposer;

        public override void OnImportsSatisfied()
        {
            _uiComposer.Compose();
            base.OnImportsSatisfied();
            CAvailableDispatcher.Dispatch(_eventAggregator);
            _devices.Open(null);
        }
    }
}
