using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Winssider.Services.Menu
{
    internal sealed partial class WifiMenuLoaderService
    {
        /// <summary>
        /// The top-level Wi-Fi menu; its items are the adapters of the last list the scanner announced.
        /// </summary>
        private MGMenuItem _wifiMenuItem;

        [ImportingConstructor]
        internal WifiMenuLoaderService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        public int ItsTopLevelPreferredPosition => 4;

        /// <summary>
        /// Adds the Wi-Fi menu, saying no adapter is connected until the adapter list comes, and follows the list.
        /// </summary>
        public void Load()
        {
            _wifiMenuItem = new MGMenuItem("_Wi-Fi", 12);
            _menuService.AddMenuItem(_wifiMenuItem, null);
            ShowNoAdapter();

            _eventAggregator.GetEvent<NetworkAdapterListUpdatedEvent>().Subscribe(NetworkAdapterListUpdatedEventHandler, ThreadOption.UIThread);
        }

        private void ShowNoAdapter()
        {
            _menuService.AddMenuItem(new MGMenuItem("No Wi-Fi adapter connected", 1) { ItsEnabledFlag = false }, _wifiMenuItem);
        }

        /// <summary>
        /// The whole list is rebuilt on each update: one checkable item per adapter, the selected adapter's checked.
        /// </summary>
        private void NetworkAdapterListUpdatedEventHandler(NetworkAdapterListInfo info)
        {
            foreach (MGMenuItem item in new List<MGMenuItem>(_wifiMenuItem.ItsMenuItems))
            {
                _menuService.Remove(item, _wifiMenuItem);
            }
            _selectedAdapterMenuItem = null;

            if (info.ItsNetworkAdapters.Count == 0)
            {
                ShowNoAdapter();
                return;
            }

            int weight = info.ItsNetworkAdapters.Count;
            foreach (NetworkAdapterInfo adapter in info.ItsNetworkAdapters)
            {
                var item = new MGMenuItem(adapter.ItsAdapterName, weight--) { ItsCheckableFlag = true };
                item.ItsCheckedFlag = adapter.Equals(_itsNetworkAdaptersProvider.ItsSelectedNetworkAdapterInfo);
                item.ItsCommand = new MGCommand(() => SelectAdapter(item, adapter));
                if (item.ItsCheckedFlag)
                {
                    _selectedAdapterMenuItem = item;
                }
                _menuService.AddMenuItem(item, _wifiMenuItem);
            }
        }

        /// <summary>
        /// Choosing an adapter makes it the scanner's; choosing the selected one again keeps it checked.
        /// </summary>
        private void SelectAdapter(MGMenuItem item, NetworkAdapterInfo adapter)
        {
            item.ItsCheckedFlag = true;
            if (item == _selectedAdapterMenuItem)
            {
                return;
            }

            if (_selectedAdapterMenuItem != null)
            {
                _selectedAdapterMenuItem.ItsCheckedFlag = false;
            }
            _itsNetworkAdaptersProvider.ItsSelectedNetworkAdapterInfo = adapter;
            _selectedAdapterMenuItem = item;
        }
    }
}
