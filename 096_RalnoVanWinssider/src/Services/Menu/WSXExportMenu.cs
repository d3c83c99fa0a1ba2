/*
 * MEF exports this class under its own type, so other composed parts can import it.
 */
using RalnoVan.Infrastructure.Windows.MenuManager;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Winssider.ViewModels;
using RalnoVan.Infrastructure;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Helpers;

namespace RalnoVan.Winssider.Services.Menu
{
	[Export]
	public partial class WSXExportMenu
	{
		#region Fields

		/// <summary>
		/// Readonly, so it can be assigned only in a constructor or field initializer.
		/// </summary>
		private readonly RalnoVan.Inssider.Office.ViewModels.WSXExportMenuViewModel _wsxExportMenuVM;

		#endregion Fields
	}
}
