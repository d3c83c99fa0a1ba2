using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.MenuManager;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    public partial class FileMenuLoaderService
    {
        [ImportingConstructor]
        public FileMenuLoaderService(IMenuService menuService)
        {
            ItsMenuService = menuService;
        }

        /// <summary>
        /// Puts the Clear Data item under File when a Clear Data menu is composed.
        /// </summary>
        public void Load()
        {
            if (ItsClearDataMenu != null)
            {
                ItsMenuService.AddMenuItem(ItsClearDataMenu.CreateClearDataMenuItem(), ItsMenuService.ItsMenuFactory.FileMenuItem);
            }
        }
    }
}
