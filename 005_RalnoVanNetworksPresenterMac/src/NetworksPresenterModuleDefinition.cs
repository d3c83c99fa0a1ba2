/*
 * Exported to MEF as this module's IModuleDefinition; Initialize performs no setup.
 */
using RalnoVan.Infrastructure.Mac.Interfaces;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Mac
{
    [Export(typeof(IModuleDefinition))]
    public class NetworksPresenterModuleDefinition : IModuleDefinition
    {
        public void Initialize()
        {
        }
    }
}
