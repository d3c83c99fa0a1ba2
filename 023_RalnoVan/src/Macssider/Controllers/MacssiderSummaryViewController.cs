/*
 * Exports the inherited summary controller as SummaryViewController and places it in
 * RadioSummaryContentRegion; the empty constructor adds nothing to the base.
 */
using RalnoVan.NetworksPresenter.Mac.UI;
using Foundation;
using System.ComponentModel.Composition;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace Macssider.Controllers
{
	[RalnoVan.Infrastructure.Mac.Prismac.RegionViewControllerAttribute("RadioSummaryContentRegion"), Export(typeof(SummaryViewController))]
	public class MacssiderSummaryViewController : SummaryViewController
	{

		public MacssiderSummaryViewController()
		{

		}
	}
}
