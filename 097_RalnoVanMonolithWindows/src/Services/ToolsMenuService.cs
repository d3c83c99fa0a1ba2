/*
 * Tools menu loader exported to MEF under IMenuLoaderService alongside the other menu loaders, so
 * an import of that contract can collect every one of them. It holds the settings accessor, event
 * aggregator, menu service, token repository, proxy configuration service and scanning state
 * model, plus the LAN discovery and channel selection menu items. The two items are exposed
 * through properties whose setters are private. A subscription token for the channels menu is kept
 * so that subscription can later be removed.
 */
using System;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Extensions;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Monolith.Windows.ViewModels;
using RalnoVan.Monolith.Windows.Views;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Provisioning.Windows.Services;
using RalnoVan.Inssider.Enums;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using Exception = System.Exception;
using RalnoVan.Windows;
using System.ComponentModel.Composition;

namespace RalnoVan.Monolith.Windows.Services
{
    [Export(typeof(IMenuLoaderService))]
    public partial class ToolsMenuService : IMenuLoaderService
    {
        #region // :.. Private Members Declaration ..:

        /// <summary>
        /// Prism returns this token when subscribing to an event, and passing it back to
        /// Unsubscribe removes exactly that subscription.
        /// </summary>
        private SubscriptionToken _subscriberTokenForChannelsMenu;

        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private readonly IEventAggregator _eventAggregator;
        private readonly IMenuService _menuService;
        private readonly ITokenRepository _tokenRepository;
        /// <summary>
        /// Unlike the other services this field is not readonly, so it can be assigned after
        /// construction.
        /// </summary>
        private IProxyConfigurationService _proxyConfigurationService;
        private readonly ScanningStateModel _scanningStateModel;

        /// <summary>
        /// Backing fields for the two public menu item properties, which only this class can
        /// replace.
        /// </summary>
        private MGMenuItem _lanDiscoveryMenuItem;
        private MGMenuItem _channelSelectMenuItem;

        #endregion END::(Private Members).

        #region // :.. Public Members ..:

        public MGMenuItem ItsLanDiscoveryMenuItem
        {
            get { return _lanDiscoveryMenuItem; }
            private set { _lanDiscoveryMenuItem = value; }
        }

        public MGMenuItem ItsChannelsSelectionMenuItem
        {
            get { return _channelSelectMenuItem; }
            private set { _channelSelectMenuItem = value; }
        }

        //Defines what the temporal (horizontal) right-to-left position of this top-level menu item should be in the UI.
        public int ItsTopLevelPreferredPosition { get; }

        #endregion // END::(Public Members).
    }
}
