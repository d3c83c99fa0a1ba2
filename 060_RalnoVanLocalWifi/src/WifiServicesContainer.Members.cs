using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;

namespace RalnoVan.Local.Wifi
{
    public partial class WifiServicesContainer
    {
        private WifiAdapterControl _adapter;

        /// <summary>
        /// The adapter side of the services, for the device manager. Like the imports it uses, read
        /// it only after composition.
        /// </summary>
        public WifiAdapterControl Adapter
        {
            get { return _adapter ?? (_adapter = new WifiAdapterControl(_wifiDataEmitter, _networkAdaptersProvider)); }
        }

        /// <summary>
        /// Lists the adapters through the emitter and selects one to scan with.
        /// </summary>
        public class WifiAdapterControl
        {
            private readonly IWiFiDataEmitter _emitter;
            private readonly NetworkAdaptersProvider _provider;

            public WifiAdapterControl(IWiFiDataEmitter emitter, NetworkAdaptersProvider provider)
            {
                _emitter = emitter;
                _provider = provider;
            }

            /// <summary>
            /// The adapter last selected; setting it selects it in the emitter and, once the emitter takes it, in
            /// the provider, which announces it.
            /// </summary>
            public NetworkAdapterInfo SelectedAdapter
            {
                get { return _provider.ItsSelectedNetworkAdapterInfo; }
                set
                {
                    if (_emitter.SelectAdapter(value))
                    {
                        _provider.ItsSelectedNetworkAdapterInfo = value;
                    }
                }
            }

            /// <summary>
            /// Starts listing the adapters; each one found is announced and joins the provider's list.
            /// </summary>
            public void StartDataCollection()
            {
                _emitter.StartAdapterScan();
            }
        }
    }
}
