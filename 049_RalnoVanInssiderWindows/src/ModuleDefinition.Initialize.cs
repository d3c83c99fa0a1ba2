using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;

namespace RalnoVan.Inssider.Windows
{
    public abstract partial class ModuleDefinition
    {
        /// <summary>
        /// Imported only so that MEF makes it: it follows the listed adapters and selects the first one announced,
        /// which is how scanning starts in a program with no Wi-Fi menu.
        /// </summary>
        [Import] private NetworkAdaptersProvider _networkAdaptersProvider;

        /// <summary>
        /// Called by the module initializer once the imports are satisfied. The program's sign-in
        /// gate has run before its bootstrapper, so the module composes its UI and starts scanning straight away.
        /// </summary>
        public void Initialize()
        {
            ComposeUI();
            StartScanning(_eventAggregator, _wifiDataEmitter);
        }

        /// <summary>
        /// As the Mac modules start: choosing another network adapter restarts the scan with it (on the
        /// UI thread), then the adapters are listed.
        /// </summary>
        internal static void StartScanning(IEventAggregator eventAggregator, IWiFiDataEmitter wifiDataEmitter)
        {
            eventAggregator.GetEvent<NetworkAdapterSelectedEvent>().Subscribe(na => wifiDataEmitter.RescanWithNetworkAdapter(na), ThreadOption.UIThread, true);
            wifiDataEmitter.StartAdapterScan();
        }
    }
}
