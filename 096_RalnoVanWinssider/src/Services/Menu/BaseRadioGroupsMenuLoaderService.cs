/*
 * Menu loader base for grouping and band-filter items. It holds the group and band menu items and
 * is given the group filter service, the app-state view model and the group-type synchronizer. It
 * is exported only under its own type, and OfficeRadioGroupsMenuLoaderService extends it.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics;
using RalnoVan.Winssider.Resources;
using RalnoVan.Infrastructure;
using RalnoVan.WiFiFrontend.ViewModels;
using RalnoVan.WiFiFrontend.Enums;

namespace RalnoVan.Winssider.Services.Menu
{
    [Export(typeof(BaseRadioGroupsMenuLoaderService))]
    public partial class BaseRadioGroupsMenuLoaderService : IMenuLoaderService
    {
        [Import]
        private NetworkDataGroupFilterService _itsNetworkDataGroupFilterService;
        [Import]
        private WiFiAppStateViewModel _itsWiFiAppStateViewModel;
        private WiFiAppStateType _itsWiFiAppState;

        /// <summary>
        /// Readonly and not imported, so only a constructor can set it.
        /// </summary>
        protected readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Protected so that the Office subclass can reach the shared menu items.
        /// </summary>
        protected MGMenuItem _groupByEssidMenuItem;
        protected MGMenuItem _groupByRadioMenuItem;
        protected MGMenuItem _bandFilterSeparator;
        protected MGMenuItem _twoGhzBandMenuItem;
        protected MGMenuItem _fiveGhzBandMenuItem;

        [Import]
        protected IMenuService _menuService;
        [Import]
        protected SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
    }
}
