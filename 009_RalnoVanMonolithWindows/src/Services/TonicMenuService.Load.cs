using System.Linq;

namespace RalnoVan.Monolith.Windows.Services
{
    public partial class TonicMenuService
    {
        /// <summary>
        /// Loads every menu tower, left to right by its preferred position (towers of one position in the order MEF
        /// gives them); the update item has loaded itself.
        /// </summary>
        public void OnImportsSatisfied()
        {
            foreach (var menuLoaderService in menuLoaderServices.OrderBy(loader => loader.ItsTopLevelPreferredPosition))
            {
                menuLoaderService.Load();
            }
        }
    }
}
