/*
 * Builds a "Clear Data" menu item, binds it to the clear-data command of the injected view model
 * through a MenuItemBinder, and appends it to whatever menu the caller passes in. The binder is
 * kept in a field so Dispose can release it later, which means Load must have run before Dispose
 * has anything to release.
 */
using RalnoVan.Inssider.ViewModels;
using AppKit;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Prismac;

namespace RalnoVan.InssiderPlus.Mac.Menu
{
    [Export]
    public class ClearDataMenuLoader
    {
        private readonly ClearDataMenuViewModel clearDataMenuViewModel;
        /// <summary>
        /// Stays null until Load runs, which is why Dispose checks it before disposing.
        /// </summary>
        private MenuItemBinder clearDataMenuViewModelBinder;


        [ImportingConstructor]
        public ClearDataMenuLoader(ClearDataMenuViewModel clearDataMenuViewModel)
        {
            this.clearDataMenuViewModel = clearDataMenuViewModel;
        }

        public void Load(NSMenu parentMenu)
        {
            NSMenuItem clearDataMenu = new NSMenuItem("Clear Data");

            clearDataMenuViewModelBinder = new MenuItemBinder(clearDataMenu, clearDataMenuViewModel);
            // The lambda hands the command property to GetPropertyName, and the resulting name
            // tells the binder which view-model property drives the item.
            clearDataMenuViewModelBinder.BindCommand(clearDataMenuViewModel.GetPropertyName(() => clearDataMenuViewModel.ItsClearDataCommand));

            parentMenu.AddItem(clearDataMenu);
        }

        public void Dispose()
        {
            if (clearDataMenuViewModelBinder != null)
                clearDataMenuViewModelBinder.Dispose();
        }
    }
}
