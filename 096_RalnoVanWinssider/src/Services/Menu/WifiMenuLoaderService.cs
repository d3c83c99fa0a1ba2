/*
 * Internal menu loader for WiFi items. It holds the selected-adapter and check-for-updates menu
 * items and takes network adapters from NetworkAdaptersProvider. It is exported both as itself and
 * as IMenuLoaderService.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Leanalytics;
using RalnoVan.Winssider.Resources;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;

namespace RalnoVan.Winssider.Services.Menu
{
    [Export(typeof(WifiMenuLoaderService))]
    [Export(typeof(IMenuLoaderService))]
    internal sealed partial class WifiMenuLoaderService: IMenuLoaderService
    {
        private readonly IEventAggregator _eventAggregator;

        private MGMenuItem                    _selectedAdapterMenuItem;
        [Import]
        private IMenuService                  _menuService;
        [Import]
        private NetworkAdaptersProvider       _itsNetworkAdaptersProvider;
        private MGMenuItem                    _checkForUpdatesMenuItem;

        /// <summary>
        /// Keeps an adapter's info together with its menu item. Both fields are readonly, so a pair
        /// never changes once it is built.
        /// </summary>
        private class MenuAdapterInfo
        {
            internal readonly NetworkAdapterInfo   NetworkAdapterInfo;
            internal readonly MGMenuItem           MenuItem;
        }
    }
}
