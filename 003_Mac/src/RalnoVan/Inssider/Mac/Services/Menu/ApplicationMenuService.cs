/*
 * Sets up the application menu: Load renames its About, Hide and Quit items with the bundle's
 * display name, and AddRegisterMenuItem inserts a Register entry that runs an action supplied by
 * the caller. The items are located by the titles "_product", "_aboutProduct", "_hideProduct" and
 * "_quitProduct", so the main menu must carry those titles before Load runs.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using AppKit;
using Foundation;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Mac.Controllers;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.Inssider.Mac.Services.Menu
{
    [Export(typeof(ApplicationMenuService))]
    [Export(typeof(IMenuLoaderService))]
    public class ApplicationMenuService : IDisposable, IMenuLoaderService
    {
        private NSMenuItem _registerMenuItem;
        private Action _registerMenuItemAction;

        public int ItsTopLevelPreferredPosition {
            get { return -1; }
        }
        
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "MEF Imports are non-null.")]
        public void Load() {
            // Get the product name to use in the menu items
            // e.g. Product.Name -> "Inssider"
            var productName = NSBundle.MainBundle.ObjectForInfoDictionary("CFBundleDisplayName").ToString();
            
            // Set the titles of three different menu items based on the product name
            var productMenu = NSApplication.SharedApplication.MainMenu.ItemWithTitle("_product");
            // Example: a display name of "Inssider" turns the three items into "About Inssider",
            // "Hide Inssider" and "Quit Inssider".
            productMenu.Submenu.ItemWithTitle("_aboutProduct").Title = "About " + productName;
            productMenu.Submenu.ItemWithTitle("_hideProduct").Title = "Hide " + productName;
            productMenu.Submenu.ItemWithTitle("_quitProduct").Title = "Quit " + productName;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "commandHandler is non-null.")]
        [SuppressMessage("Microsoft.Design", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "It's added to the MainMenu.")]
        public void AddRegisterMenuItem(Action commandHandler) {
            // The action is stored rather than bound to the item; _registerMenuItem_Activated
            // reads it on each click, so a later call replaces it.
            _registerMenuItemAction = commandHandler;

            // Create menu Item and action to start registration
            var InssiderMenuItem = NSApplication.SharedApplication.MainMenu.ItemAt(0);
            _registerMenuItem = new NSMenuItem("Register...");
            _registerMenuItem.Activated += _registerMenuItem_Activated;

            // Index 2 puts the entry third from the top of the first top-level menu's submenu.
            InssiderMenuItem.Submenu.InsertItem(_registerMenuItem, 2);
        }

        private void _registerMenuItem_Activated(object sender, EventArgs e) {
            _registerMenuItemAction.Invoke();
        }

        public void Dispose() {
            // Remove event handler on dispose
            _registerMenuItem.Activated -= _registerMenuItem_Activated; 
        }
    }
}
