/*
 * Exported to MEF as an IMenuLoaderService, it keeps the settings, event aggregator, menu, token
 * and proxy services it works with, the LAN-discovery and app-state values, and the LAN-discovery
 * and channel-selection menu items it exposes.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.Provisioning.Services;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.Monolith.Windows.Services {
    [Export(typeof(IMenuLoaderService))]
    public partial class ToolsMenuService : IMenuLoaderService {
        /// <summary>
        /// Prism's event aggregator hands back this token on subscribing; the token is what
        /// unsubscribes the app-state handler again.
        /// </summary>
        private SubscriptionToken _appStateChangedToken;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private readonly IEventAggregator _eventAggregator;
        private readonly IMenuService _menuService;
        private readonly ITokenRepository _tokenRepository;
        private IProxyConfigurationService _proxyConfigurationService;
        private bool _lanDiscoveryEnabled;
        private TonicAppState _appState;
        private readonly ScanningStateModel _scanningStateModel;
        /// <summary>
        /// A field import is set after the constructor returns, so the constructor sees it as null.
        /// </summary>
        [Import]
        private IAuthService _authService;
        private MGMenuItem _lanDiscoveryMenuItem;
        private MGMenuItem _channelsSelectionMenuItem;

        public MGMenuItem ItsLanDiscoveryMenuItem {
            get { return _lanDiscoveryMenuItem; }
            private set { _lanDiscoveryMenuItem = value; }
        }

        public MGMenuItem ItsChannelsSelectionMenuItem {
            get { return _channelsSelectionMenuItem; }
            private set { _channelsSelectionMenuItem = value; }
        }

        public int ItsTopLevelPreferredPosition { get; }
    }
}
