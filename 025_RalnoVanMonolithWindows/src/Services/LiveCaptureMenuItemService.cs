/*
 * Restarts live capture from a menu item and from three aggregator events: adapter list updates,
 * live status changes and the closing of the incompatible-file warning. The constructor subscribes
 * a handler for each event, and every handler, like the menu item's command, funnels into
 * ChangeMenuItemButtonState. That method first checks payment; if unpaid, it only publishes a
 * subscription warning. Otherwise it disables the item, resets the app state to None, builds a
 * capture type from the adapter and sweep-device flags, publishes a restart request and restarts
 * the packet capture source.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Diagnostics;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.Monolith.Windows.Events;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.Monolith.Windows.Services
{
    [Export]
    public class LiveCaptureMenuItemService
    {
        private bool _liveIsRunning;
        private bool _adaptersBound;
        private MGMenuItem _menuItem;
        private IEventAggregator _eventAggregator;
        private IScannerController _scannerController;
        private readonly ISweepDeviceManager _sweepDeviceManager;

        [Import]
        private IAuthService _paymentWorkerService;
        [ImportingConstructor]
        public LiveCaptureMenuItemService(IEventAggregator eventAggregator, IScannerController scannerController, ISweepDeviceManager sweepDeviceManager)
        {
            _eventAggregator = eventAggregator;

            _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(OnLiveStatusChange);
            _eventAggregator.GetEvent<AdapterInfoListUpdatedEvent>().Subscribe(OnAdaptersBoundChange);
            _eventAggregator.GetEvent<IncompatibleFileWarningViewClosedEvent>().Subscribe(OnIncompatibleFileWarningClosed);

            _scannerController = scannerController;
            _sweepDeviceManager = sweepDeviceManager;
            _liveIsRunning = true;
        }

        /// <summary>
        /// The menu item this service drives, the File menu's Start Capture (FileMenuLoaderService hands it over as it
        /// loads): choosing it restarts the capture, as a change of the bound adapters or of the live status does.
        /// </summary>
        public MGMenuItem ItsMenuItem
        {
            get { return _menuItem; }
            set
            {
                _menuItem = value;
                // A new command is built on each assignment, so clicking the item runs the same
                // restart path that the events use.
                _menuItem.ItsCommand = new MGCommand(ChangeMenuItemButtonState);
            }
        }

        private async void OnIncompatibleFileWarningClosed(EventArgs e)
        {
            // When no adapters are bound, closing the warning starts no restart; otherwise the
            // restart runs one second after the close.
            if (!_adaptersBound)
            {
                return;
            }

            await Task.Delay(TimeSpan.FromSeconds(1));
            ChangeMenuItemButtonState();
        }

        private void OnAdaptersBoundChange(AdapterInfoList adapters)
        {
            // An empty list clears the flag, so later restarts leave out Packet capture; the
            // restart here still runs whatever the count.
            _adaptersBound = adapters.ItsAdapters.Count > 0;
            ChangeMenuItemButtonState();
            System.Diagnostics.Trace.WriteLine($"{nameof(LiveCaptureMenuItemService)}: Bound Adapters = {adapters.ItsAdapters.Count}; Adapters Bound = {_adaptersBound}");
        }

        private void OnLiveStatusChange(bool isLive)
        {
            _liveIsRunning = isLive;
            System.Diagnostics.Trace.WriteLine($"{nameof(LiveCaptureMenuItemService)}: Live Scanning = {isLive}");
            ChangeMenuItemButtonState();
        }

        private void ChangeMenuItemButtonState()
        {
            // Every entry path goes through this check, and an unpaid result returns before the
            // item's enabled flag or the capture is touched.
            var isPaid = this._paymentWorkerService.IsPaid();
            if (!isPaid)
            {
                this._eventAggregator.GetEvent<TonicSubscriptionWarningEvent>().Publish(EventArgs.Empty);
                return;
            }

            // Nothing in this class sets the flag back to true.
            _menuItem.ItsEnabledFlag = false;
            this._eventAggregator.GetEvent<AppStateChangedEvent>().Publish(TonicAppState.None);

            var isUsbAdapter = _sweepDeviceManager.HasActiveDevice();
            // The flags are OR-ed: bound adapters plus an active sweep device give Packet |
            // Spectrum, and neither gives None, which is still published.
            var captureType = ((_adaptersBound ? TonicCaptureType.Packet : TonicCaptureType.None) |
                              (isUsbAdapter ? TonicCaptureType.Spectrum : TonicCaptureType.None));

            this._eventAggregator.GetEvent<RestartCaptureRequestEvent>().Publish(new RestartCaptureRequestEventArgs() { ItsCaptureType = captureType });
            // This runs right after the request is published, whatever capture type was chosen.
            _scannerController.RestartPacketCaptureSource();
        }
    }
}
