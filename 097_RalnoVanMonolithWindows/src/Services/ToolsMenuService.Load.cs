using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.Monolith.Windows.Services
{
    public partial class ToolsMenuService
    {
        /// <summary>
        /// The setting LAN discovery's check mark is kept under.
        /// </summary>
        public const string LAN_DISCOVERY_SETTINGS_KEY = "lanDiscoveryEnabled";

        [ImportingConstructor]
        public ToolsMenuService(IAppSettingsAccessor appSettingsAccessor, IEventAggregator eventAggregator, IMenuService menuService, ScanningStateModel scanningStateModel)
        {
            _appSettingsAccessor = appSettingsAccessor;
            _eventAggregator = eventAggregator;
            _menuService = menuService;
            _scanningStateModel = scanningStateModel;
            ItsTopLevelPreferredPosition = 5;
        }

        /// <summary>
        /// A Tools menu with LAN discovery (a check item kept in the settings and announced to the client list) and
        /// the channel selection window.
        /// </summary>
        public void Load()
        {
            var toolsMenuItem = new MGMenuItem("Tools", ItsTopLevelPreferredPosition);
            _menuService.Register(toolsMenuItem);

            ItsLanDiscoveryMenuItem = new MGMenuItem("LAN Discovery", 1) { ItsCheckableFlag = true, ItsCheckedFlag = _appSettingsAccessor.ReadDefaultSetting<bool>(LAN_DISCOVERY_SETTINGS_KEY) };
            ItsLanDiscoveryMenuItem.ItsCommand = new MGCommand(ToggleLanDiscovery);
            _menuService.AddMenuItem(ItsLanDiscoveryMenuItem, toolsMenuItem);

            ItsChannelsSelectionMenuItem = new MGMenuItem("Channels Selection", 2);
            ItsChannelsSelectionMenuItem.ItsCommand = new MGCommand(() => _eventAggregator.GetEvent<ChannelsSelectionViewRequestEvent>().Publish(EventArgs.Empty));
            _menuService.AddMenuItem(ItsChannelsSelectionMenuItem, toolsMenuItem);
        }

        private void ToggleLanDiscovery()
        {
            bool enabled = !_appSettingsAccessor.ReadDefaultSetting<bool>(LAN_DISCOVERY_SETTINGS_KEY);
            _appSettingsAccessor.WriteDefaultSetting(LAN_DISCOVERY_SETTINGS_KEY, enabled);
            ItsLanDiscoveryMenuItem.ItsCheckedFlag = enabled;
            _eventAggregator.GetEvent<LanDiscoveryEnabledEvent>().Publish(enabled);
        }
    }
}
