/*
 * Declares the state of the exported Tools menu loader: the menu service, settings accessor, event
 * aggregator, token repository, proxy configuration, scanning state model, the imported user, the
 * last app state seen, and the LAN discovery and channel selection menu items.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;

namespace RalnoVan.Monolith.Windows.Services
{
    /// <summary>
    /// Generates the Tools menu options
    /// </summary>
    [Export(typeof(IMenuLoaderService))]
    public class ToolsMenuService : IMenuLoaderService
    {
        private SubscriptionToken _appStateUpdateHandlerToken;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private readonly IEventAggregator _eventAggregator;
        private readonly IMenuService _menuService;
        private readonly ITokenRepository _tokenRepository;
        private IProxyConfigurationService _proxyConfig;
        private bool _showMenuItems;
        private TonicAppState _state;


        private readonly ScanningStateModel _scanningStateModel;
        /// <summary>
        /// MEF fills an imported field after construction, so _user is still null inside the
        /// constructor.
        /// </summary>
        [Import] private User _user;
        private MGMenuItem _lanDiscoveryMenuItem;
        private MGMenuItem _channelsSelectionMenuItem;

        public MGMenuItem ItsLanDiscoveryMenuItem {get; private set; }
        public MGMenuItem ItsChannelsSelectionMenuItem { get; private set; }

        /// <summary>
        /// Get-only auto-property: it can only be set in a constructor or initializer, otherwise it
        /// reads 0.
        /// </summary>
        public int ItsTopLevelPreferredPosition { get; }

    }
}
