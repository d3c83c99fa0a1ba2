using RalnoVan.Monolith.Windows.Services.Menu;
using RalnoVan.Inssider.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace RalnoVan.Monolith.Windows.Services
{
	/// <summary>
	/// Controls Tonic's menu.
	/// </summary>
	[Export]
	public partial class TonicMenuService : IPartImportsSatisfiedNotification
	{
		#region Imports

		/// <summary>
		/// Adds an update menu item to the menu.
		/// </summary>
		[Import]
		internal UpdateMenuItem _updateMenuItem;

		/// <summary>
		/// Add a menu tower and its associated menu items to the menu system.
		/// </summary>
		[ImportMany]
		internal IEnumerable<IMenuLoaderService> _menuTowers;
		#endregion Imports
	}
}
