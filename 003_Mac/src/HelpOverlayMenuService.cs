/*
 * Adds a "Show Overlay" entry to the top of the help menu's submenu when the service is
 * constructed, and on Load retitles that submenu's "_productHelp" item with the bundle's display
 * name. Both steps find the help menu by HELP_MENU_TAG, so the main menu must already hold an item
 * with that tag when MEF creates the service. Clicking the entry asks the main window controller
 * to show the help overlay.
 */
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using AppKit;
using Foundation;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Mac.Controllers;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

[Export(typeof(IMenuLoaderService))]
[Export(typeof(HelpOverlayMenuService))]
class HelpOverlayMenuService : IMenuLoaderService {
    private const int HELP_MENU_TAG = 100;

    public int ItsTopLevelPreferredPosition {
        get { return -1; }
    }

    NSMenuItem _showOverlayMenuItem;
    MainWindowController _mainWindowController;

    [ImportingConstructor]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "MEF Imports are non-null.")]
    [SuppressMessage("Microsoft.Design", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "It's added to the MainMenu.")]
    public HelpOverlayMenuService(MainWindowController mainWindowController)
    {
        _mainWindowController = mainWindowController;

        var helpMenu = NSApplication.SharedApplication.MainMenu.ItemWithTag(HELP_MENU_TAG);

        _showOverlayMenuItem = new NSMenuItem("Show Overlay");
        _showOverlayMenuItem.Activated += ShowOverlayMenuOnClickHandler;
        // Index 0 places the entry above every item already in the help submenu.
        helpMenu.Submenu.InsertItem(_showOverlayMenuItem, 0);
    }

    public void Load() {
        // Get the product name to use in the menu items
        // e.g. Product.Name -> "Inssider"
        var productName = NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleDisplayName").ToString();

        var helpMenu = NSApplication.SharedApplication.MainMenu.ItemWithTag(HELP_MENU_TAG);

        // Set the title of the help menu
        helpMenu.Submenu.ItemWithTitle("_productHelp").Title = productName + " Help";
    }

    void ShowOverlayMenuOnClickHandler(object sender, System.EventArgs e)
    {
        // BaseUIComposer's first-run check makes the same controller call, so the menu entry and
        // the automatic first showing open the overlay the same way.
        _mainWindowController.ShowHelpOverlayContainer();
    }
}
