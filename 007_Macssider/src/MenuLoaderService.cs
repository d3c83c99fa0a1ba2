/*
 * Builds a top-level File menu whose submenu is filled by the imported export loader, then inserts
 * it into the main menu at index 1, the second slot.
 */
using System.ComponentModel.Composition;
using AppKit;
using RalnoVan.Inssider.Interfaces;
using Macssider.Menu;

[Export(typeof(IMenuLoaderService))]
class MenuLoaderService : IMenuLoaderService
{
    /// <summary>
    /// Null until the composition container fills it, so Load depends on import having run.
    /// </summary>
    [Import]
    internal WSXExportMenuLoader WsxExportMenuLoader = null;

    public int ItsTopLevelPreferredPosition { get { return 1; } }

    public void Load()
    {
        NSMenu subMenu;
        NSMenuItem topItem = new NSMenuItem();

        // Get the File menu
        string fileMenuTitle = "File";

        subMenu = new NSMenu(fileMenuTitle);

        topItem.Submenu = subMenu;

        WsxExportMenuLoader.Load(subMenu);
        NSApplication.SharedApplication.MainMenu.InsertItem(topItem, 1);
    }
}
