using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.ViewModels;

namespace RalnoVan.Winssider.Services.Menu
{
    public partial class OfficeFileMenuLoaderService
    {
        [ImportingConstructor]
        public OfficeFileMenuLoaderService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// The File menu's loader position, as inSSIDer's File menu loader has it.
        /// </summary>
        public int ItsTopLevelPreferredPosition => 2;

        /// <summary>
        /// The Clear Data item's command (042's, as the Mac programs' Clear Data has it) and the Export... item.
        /// </summary>
        [Import]
        private ClearDataMenuViewModel _itsClearDataMenuViewModel;
        [Import]
        private WSXExportMenu _itsWsxExportMenu;

        /// <summary>
        /// Puts Clear Data under File: it empties the access point store and asks every other part that holds
        /// collected data to clear it; then Export..., which saves the recording as a .wsx file.
        /// </summary>
        public void Load()
        {
            var clearDataMenuItem = new MGMenuItem("Clear Data", 14);
            clearDataMenuItem.ItsCommand = _itsClearDataMenuViewModel.ItsClearDataCommand;
            _itsMenuService.AddMenuItem(clearDataMenuItem, _itsMenuService.ItsMenuFactory.FileMenuItem);
            _itsMenuService.AddMenuItem(_itsWsxExportMenu.CreateExportMenuItem(), _itsMenuService.ItsMenuFactory.FileMenuItem);
        }
    }
}
