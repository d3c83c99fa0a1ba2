/*
 * Part of a command binder class that stores an AppKit menu item and a boolean flag.
 */
using AppKit;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Infrastructure.Mac.Prismac
{
	public partial class MenuItemBinder : CommandBinderBase
	{
		protected readonly NSMenuItem _menuItem;
		protected bool _enableUIThread;
	}
}
