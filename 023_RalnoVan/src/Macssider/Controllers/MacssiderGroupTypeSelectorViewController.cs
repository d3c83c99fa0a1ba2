/*
 * Exports the inherited group type selector controller under its base type and places it in
 * GroupTypeSelectorContentRegion, adding no behavior of its own.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi;

namespace Macssider.Controllers
{
    [RegionViewControllerAttribute("GroupTypeSelectorContentRegion"), Export(typeof(GroupTypeSelectorViewController))]
    public class MacssiderGroupTypeSelectorViewController : GroupTypeSelectorViewController
    {
        public MacssiderGroupTypeSelectorViewController()
        {
        }
    }
}
