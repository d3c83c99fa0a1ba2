using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Events;
using RalnoVan.Monolith.Windows.Views;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.Monolith.Windows.Services
{
    public partial class FileMenuLoaderService
    {
        /// <summary>
        /// The live capture's menu item service (held by the 009 and 025 copies of this class): it restarts the capture.
        /// </summary>
        private readonly LiveCaptureMenuItemService _liveCaptureMenuItemService;

        [ImportingConstructor]
        public FileMenuLoaderService(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor, IMenuService menuService,
            LiveCaptureMenuItemService liveCaptureMenuItemService, IPcapWriterService pcapFileService)
        {
            _eventAggregator = eventAggregator;
            _appSettingsAccessor = appSettingsAccessor;
            ItsMenuService = menuService;
            _liveCaptureMenuItemService = liveCaptureMenuItemService;
            _pcapFileService = pcapFileService;
        }

        /// <summary>
        /// Hangs the capture items under File: resume scanning, start and stop the capture, save the recent capture,
        /// and the preferences window.
        /// </summary>
        public void Load()
        {
            var fileMenuItem = ItsMenuService.ItsMenuFactory.FileMenuItem;
            // Captures are written into the capture folder the preferences keep (where the save prompt looks for them).
            _pcapFileService.ItsPacketCaptureFolder = _appSettingsAccessor.ReadDefaultSetting<string>(ViewConstants.ITS_SETTING_KEY_DIRECTORY_CAPTURE_FILE);

            ItsResumeScanningMenuItem = new MGMenuItem("Resume Scanning", 1) { ItsCommand = new MGCommand(() => _eventAggregator.GetEvent<ResumeScanningRequestEvent>().Publish(EventArgs.Empty)) };
            // Start Capture is the live capture service's item: choosing it restarts the capture.
            ItsStartCaptureMenuItem = new MGMenuItem("Start Capture", 2);
            _liveCaptureMenuItemService.ItsMenuItem = ItsStartCaptureMenuItem;
            ItsStopCaptureMenuItem = new MGMenuItem("Stop Capture", 3) { ItsCommand = new MGCommand(RequestStop) };
            ItsSaveRecentPcapMenuItem = new MGMenuItem("Save Recent Capture", 4) { ItsCommand = new MGCommand(() => _eventAggregator.GetEvent<SaveRecentToPcapRequestEvent>().Publish(EventArgs.Empty)) };
            var preferencesMenuItem = new MGMenuItem("Preferences", 5) { ItsCommand = new MGCommand(() => new PreferencesWindow { DataContext = _preferencesWindowViewModel.Value }.ShowDialog()) };

            foreach (var item in new[] { ItsResumeScanningMenuItem, ItsStartCaptureMenuItem, ItsStopCaptureMenuItem, ItsSaveRecentPcapMenuItem, preferencesMenuItem })
                ItsMenuService.AddMenuItem(item, fileMenuItem);
        }

        /// <summary>
        /// Asks for the packet capture to end (no capture type).
        /// </summary>
        private void RequestStop()
        {
            _requestedStart = false;
            _requestedStop = true;
            _eventAggregator.GetEvent<RestartCaptureRequestEvent>().Publish(new RestartCaptureRequestEventArgs { ItsCaptureType = TonicCaptureType.None });
        }
    }
}
