/*
 * Menu loader for recording. It asks for top-level position 5 and holds the menu service, the
 * recording menu and its own main recording item.
 */
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    public partial class RecordingMenuLoaderService : IMenuLoaderService
    {
        /// <summary>
        /// A plain Import needs exactly one matching export, or composition of this part fails.
        /// </summary>
        [Import]
        internal IMenuService ItsMenuService;
        
        [Import]
        internal RalnoVan.Inssider.Windows.Services.Menu.WSXRecordingMenu ItsWSXRecordingMenu;

        private MGMenuItem ItsRecordingMainMenuItem;

        public int ItsTopLevelPreferredPosition => 5;
    }
}
