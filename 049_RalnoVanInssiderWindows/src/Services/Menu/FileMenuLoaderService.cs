/*
 * Menu loader exported under two contracts: the shared IMenuLoaderService list and its own class,
 * so other parts can import it directly. It asks for top-level position 2.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    [Export(typeof(RalnoVan.Inssider.Interfaces.IMenuLoaderService))]
    [Export(typeof(RalnoVan.Inssider.Windows.Services.Menu.FileMenuLoaderService))]
    public partial class FileMenuLoaderService : IMenuLoaderService
    {
        /// <summary>
        /// AllowDefault lets composition succeed without a ClearDataMenu export, leaving this field
        /// null.
        /// </summary>
        [Import(AllowDefault = true)]
        internal ClearDataMenu ItsClearDataMenu;

        internal IMenuService ItsMenuService;

        public int ItsTopLevelPreferredPosition => 2;
    }
}
