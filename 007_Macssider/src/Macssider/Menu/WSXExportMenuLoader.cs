using AppKit;
using System;
using System.ComponentModel.Composition;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Office.ViewModels;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.Inssider.Interfaces;

namespace Macssider.Menu
{
    /// <summary>
    /// Exported so the menu loader service can import one composed instance with its view model.
    /// </summary>
    [Export]
    public class WSXExportMenuLoader : IDisposable
    {
        private readonly WSXExportMenuViewModel _dataContext;

        private MenuItemBinder itemBinder;

        [ImportingConstructor]
        public WSXExportMenuLoader(WSXExportMenuViewModel dataContext)
        {
            _dataContext = dataContext;
        }

        /// <summary>
        /// Load must run before Dispose, because Dispose uses the binder created here.
        /// </summary>
        public void Load(NSMenu parentMenu)
        {
            NSMenuItem exportItem = new NSMenuItem("Export...");

            // Bind the export command so that the correct action is taken when the export menu item is clicked.
            itemBinder = new MenuItemBinder(exportItem, _dataContext);
            // The command is bound by the property name taken from the lambda, so renaming the
            // property keeps the binding in step.
            itemBinder.BindCommand(_dataContext.GetPropertyName(vm => vm.ItsExportCommand));

            // Add export item to file > menu.
            parentMenu.AddItem(exportItem);
        }

        public void Dispose()
        {
            itemBinder.Dispose();
        }
    }
}
