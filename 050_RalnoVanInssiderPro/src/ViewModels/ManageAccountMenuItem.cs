/*
 * Exported holder for a manage-account menu entry, keeping the menu service, the user and an
 * MGMenuItem field.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Provisioning.Windows.Models;
using RalnoVan.Provisioning.Windows.Services;

namespace RalnoVan.InssiderPro.ViewModels
{
	[Export]
	public class ManageAccountMenuItem
	{
		private readonly IMenuService _itsMenuService;
		readonly User _itsUser;
		MGMenuItem _itsManageAccountMenuItem;
	}
}
