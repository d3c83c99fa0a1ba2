/*
 * Declares the file menu loader as a MEF part, exported under the shared menu loader interface. It
 * holds the services and menu item objects that the file menu works with. Dependencies arrive in
 * two ways: fields marked Import are set by MEF after construction, while the readonly service
 * fields can only be assigned in a constructor. Most menu items stay private. The resume, capture,
 * recent capture save and scanning mode items are public properties, but only this class can
 * reassign them. The class also publishes the settings key used for the selected capture folder.
 */
#region

using System;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Extensions;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.Protocols;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Monolith.Windows.ViewModels;
using RalnoVan.Tonic.Common;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFiAnalytics.Models;

#endregion

namespace RalnoVan.Monolith.Windows.Services
{
    /// <summary>
    ///     Provides all of the file related menu data for the main window.
    /// </summary>
    [Export(typeof(IMenuLoaderService))] //Export as the main interface
    public class FileMenuLoaderService : IMenuLoaderService
    {
        #region Externals

        /// <summary>
        /// Wrapped in Lazy, so the logger is created only when its Value is first read, not when
        /// the part is composed.
        /// </summary>
        [Import]
        private Lazy<IUnilyticsLogger> ItsUnilyticsLoggerService;

        // ReSharper disable once InconsistentNaming
        private readonly IAppSettingsAccessor ItsInsiderAppSettingsAccessor;

        // ReSharper disable once InconsistentNaming
        private readonly IPcapWriterService ItsPcapWriterService;

        // ReSharper disable once InconsistentNaming
        internal readonly IMenuService ItsMenuService;

        private readonly ILaunchEyePaService ItsLaunchEycaService;
        private readonly ScanningStateModel ItsScanningStateModel;

        // ReSharper disable once InconsistentNaming
        private readonly IEventAggregator ItsEventAggregator;

        // ReSharper disable once InconsistentNaming
        private readonly IZipFileHandlerService ItsZipFileHandler;
        private readonly IWsxDataModel ItsWsxDataModel;

        /// <summary>
        /// This field is not readonly because MEF assigns it after the constructor has run.
        /// </summary>
        [Import]
        private IAuthService ItsAuthService;

        #endregion Externals

        #region Ui Handling Variables

        private PacketAnalyzerToolsMenuService ItsPacketAnalyzerToolsMenuService;
        private LiveCaptureMenuItemService ItsLiveCaptureMenuItemService;
        /// <summary>
        /// Starts true, so the chain of custody item counts as disabled until something clears this
        /// flag. The capture flag below starts false.
        /// </summary>
        private bool ItsCustodyChainMenuItemDisabled = true;
        private bool ItsCapturePacketsAreOn;
        [Import] private Lazy<PreferencesWindowViewModel> ItsPreferencesWindowViewModel;
        private MGMenuItem ItsFileMenuItem;
        private MGMenuItem ItsOpenMenuItem;
        private MGMenuItem ItsSaveMenuItem;
        private MGMenuItem ItsExportMenuItem;
        private MGMenuItem ItsCustodyChainMenuItem;
        private MGMenuItem ItsPreferencesMenuItem;
        private MGMenuItem ItsExitMenuItem;
        #endregion Ui Handling Variables

        public MGMenuItem ItsResumeScanningMenuItem { get; private set; }
        public MGMenuItem ItsStopCaptureMenuItem { get; private set; }
        public MGMenuItem ItsStartCaptureMenuItem { get; private set; }
        public MGMenuItem ItsSaveRecentPcapMenuItem { get; private set; }
        public MGMenuItem ItsAnonymizeSaveRecentPcapMenuItem { get; private set; }


        public MGMenuItem ItsChooseScanningModeMenuItem { get; private set; }

        /// <summary>
        /// Fixed at 0, while the help menu loader returns 10.
        /// </summary>
        public int ItsTopLevelPreferredPosition => 0;

        public const string SELECTED_CAPTURE_FOLDER_SETTINGS_KEY = "selectedCaptureFolder";
    }
}
