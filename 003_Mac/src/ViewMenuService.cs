using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using AppKit;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Mac.Services.Menu;

/// <summary>
/// Service that loads the "View" menu and its items from its imported
/// <see cref="IViewMenuItemsLoader"/>s, ordered by their preferred order.
///
/// Also, the <see cref="IViewMenuItemsLoader"/>s currently are only
/// responsible for populating the menu. They do not do any handling for
/// events on the menu item.
/// </summary>
[Export(typeof(IMenuLoaderService))]
class ViewMenuService : IMenuLoaderService
{
    [ImportMany]
    internal IEnumerable<IViewMenuItemsLoader> ViewMenuLoaders;

    public int ItsTopLevelPreferredPosition
    {
        get { return 3; }
    }

    public void Load()
    {
        var view = new NSMenuItem();
        var viewMenu = new NSMenu("View");

        var orderedViewMenuLoaders = ViewMenuLoaders.ToList();
        // Loaders are sorted by ItsPreferredOrder, lowest first; List.Sort is unstable, so equal
        // values can come in any order.
        orderedViewMenuLoaders.Sort((e1, e2) => e1.ItsPreferredOrder.CompareTo(e2.ItsPreferredOrder));

        foreach (var viewMenuLoader in orderedViewMenuLoaders)
        {
            viewMenuLoader.Load(viewMenu);
            // A separator follows every group, including the last one.
            viewMenu.AddItem(NSMenuItem.SeparatorItem);
        }

        view.Submenu = viewMenu;
        // Also inserted at index 1; whichever menu is loaded last ends up nearest the application
        // menu.
        NSApplication.SharedApplication.MainMenu.InsertItem(view, 1);
    }
}
