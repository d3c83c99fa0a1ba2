using System;
using System.ComponentModel.Composition;
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Monolith.Windows.ViewModels;
using RalnoVan.Provisioning.Models;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.Monolith.Windows.Services
{
    /// <summary>
    /// Creates a set of menu items for the File Menu
    /// </summary>
    [Export(typeof(IMenuLoaderService))]
    public class FileMenuLoaderService : IMenuLoaderService
    {
        /// <summary>
        /// As a public const, this string is compiled into other assemblies that use it, so
        /// changing it means rebuilding them too.
        /// </summary>
        public const string SELECTED_CAPTURE_FOLDER_SETTINGS_KEY = "selectedCaptureFolder";
        #region Fields

        private readonly IEventAggregator _eventAggregator;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private readonly IPcapWriterService _pcapWriter;
        /// <summary>
        /// Internal, so other code in this assembly can reach the menu service directly.
        /// </summary>
        internal readonly IMenuService menuService;
        private readonly ILaunchEyePaService _eyePaLauncher;
        private readonly ScanningStateModel _scanningStateModel;
        private readonly IZipFileHandlerService _zipHandler;
        private readonly IWsxDataModel _wsxDataModel;
        private PacketAnalyzerToolsMenuService _packetAnalyzerToolsMenuService;
        private LiveCaptureMenuItemService _liveCaptureMenuItemService;
        /// <summary>
        /// Lazy import: the logger is only created on the first read of Value.
        /// </summary>
        [Import]
        private Lazy<IUnilyticsLogger> _unilyticsLogger;
        private bool _priorToBeta;
        private bool _priorToMajorBetaRelease;
        /// <summary>
        /// Lazy, so the preferences view model is not built while the menu is set up, only when it
        /// is first read.
        /// </summary>
        [Import]
        private Lazy<PreferencesWindowViewModel> _preferencesWindow;
        /// <summary>
        /// Field import: still null in the constructor, and set only after MEF satisfies imports.
        /// </summary>
        [Import]
        private User _user;

        private MGMenuItem _resumeScanning;
        private MGMenuItem _stopCapture;
        private MGMenuItem _startCapture;
		private MGMenuItem _saveRecentPcap;
		private MGMenuItem _anonymizeSaveRecentPcap;
        private MGMenuItem _chooseScanningMode;
        private MGMenuItem _preferences;
        #endregion

        /// <summary>
        /// Get-only, so it can be set only in the constructor or an initializer; otherwise it stays
        /// 0.
        /// </summary>
        public int ItsTopLevelPreferredPosition { get; }

        #region Exposed MGMenuItems
        
        /// <summary>
        /// Gets the resume scanning menu item.
        /// </summary>
        public MGMenuItem ItsResumeScanningMenuItem { get; private set; }

        /// <summary>
        /// Gets the Stop Capture Menu Item. 
        /// </summary>
        public MGMenuItem ItsStopCaptureMenuItem { get; private set; }

        /// <summary>
        /// Gets the Start Capture Menu Item. 
        /// </summary>
        public MGMenuItem ItsStartCaptureMenuItem { get; private set; }

        /// <summary>
        /// Gets the Save Recent Pcap Menu Item.
        /// </summary>
        public MGMenuItem ItsSaveRecentPcapMenuItem { get; private set; }

        /// <summary>
        /// Gets the Anonymize and Save Recent Pcap Menu Item.
        /// </summary>
        public MGMenuItem ItsAnonymizeSaveRecentPcapMenuItem { get; private set; }

        /// <summary>
        /// Gets the Choose Scanning Mode Menu Item.
        /// </summary>
        public MGMenuItem ItsChooseScanningModeMenuItem { get; private set; }

        #endregion
    }
}
