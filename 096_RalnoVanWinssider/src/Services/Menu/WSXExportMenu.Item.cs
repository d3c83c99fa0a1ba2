using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Office.ViewModels;

namespace RalnoVan.Winssider.Services.Menu
{
	public partial class WSXExportMenu
	{
		[ImportingConstructor]
		public WSXExportMenu(WSXExportMenuViewModel wsxExportMenuVM)
		{
			_wsxExportMenuVM = wsxExportMenuVM;
		}

		/// <summary>
		/// The Export... item: it runs the view model's export of the capture to a .wsx file.
		/// </summary>
		public MGMenuItem CreateExportMenuItem()
		{
			return new MGMenuItem("Export...", 15) { ItsCommand = _wsxExportMenuVM.ItsExportCommand };
		}
	}
}
