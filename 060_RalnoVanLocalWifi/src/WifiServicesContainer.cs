/*
 * Gathers the WiFi services for MEF: two arrive through the importing constructor and five through
 * field imports, and six of them are exposed through read-only getters. Configure must be called
 * once composition has finished, because it uses the imported emitter. It subscribes to
 * NetworkAdapterSelectedEvent and then starts the emitter; from then on, each adapter selection
 * makes the emitter rescan with that adapter.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Local.Wifi.Event;
using RalnoVan.WiFi.App;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;

namespace RalnoVan.Local.Wifi
{
    [Export]
    public partial class WifiServicesContainer
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly INetworkDataProvider _networkDataProvider;

        /// <summary>
        /// MEF fills field imports after the importing constructor has run, so these fields are
        /// still null inside the constructor and can be used only once composition is complete.
        /// </summary>
        [Import] private IAccessPointStore _accessPointStore;
        [Import] private IWiFiDataDirector _dataDirector;
        [Import] private NetworkAdaptersProvider _networkAdaptersProvider;
        [Import] private IAppSettingsAccessor _settingsAccessor;
        [Import] private IWiFiDataEmitter _wifiDataEmitter;

        public IAccessPointStore ItsAccessPointStore
        {
            get { return _accessPointStore; }
        }

        public IWiFiDataDirector ItsDataDirector
        {
            get { return _dataDirector; }
        }

        public NetworkAdaptersProvider ItsNetworkAdaptersProvider
        {
            get { return _networkAdaptersProvider; }
        }

        public INetworkDataProvider ItsNetworkDataProvider
        {
            get { return _networkDataProvider; }
        }

        public IAppSettingsAccessor ItsSettingsAccessor
        {
            get { return _settingsAccessor; }
        }

        public IWiFiDataEmitter ItsWiFiDataEmitter
        {
            get { return _wifiDataEmitter; }
        }

        [ImportingConstructor]
        public WifiServicesContainer(IEventAggregator eventAggregator, INetworkDataProvider networkDataProvider)
        {
            _eventAggregator = eventAggregator;
            _networkDataProvider = networkDataProvider;
        }

        public void Configure()
        {
            // The subscription is set up before the emitter starts, so any adapter selection
            // published while the emitter is running reaches the handler.
            ConfigureEvents();
            _wifiDataEmitter.Start();
        }

        private void ConfigureEvents()
        {
            _eventAggregator
                .GetEvent<NetworkAdapterSelectedEvent>()
                .Subscribe(OnNetworkAdapterSelectedEvent);
        }

        private void OnNetworkAdapterSelectedEvent(NetworkAdapterInfo e)
        {
            // The selected adapter info is passed unchanged to the emitter.
            _wifiDataEmitter.RescanWithNetworkAdapter(e);
        }
    }
}
