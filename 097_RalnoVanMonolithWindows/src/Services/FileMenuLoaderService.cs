/*
 * Menu loader exported to MEF under IMenuLoaderService that keeps the services and menu items
 * behind a file menu covering capture start and stop, saving the recent capture with or without
 * anonymizing, resuming scanning, choosing a scanning mode and relaunching as administrator.
 * Constructor-supplied services are held in readonly fields. The logger and the preferences view
 * model are lazy MEF imports that are only built when first used. Each menu item sits in a private
 * field behind a public property with a private setter, so other classes can read and change an
 * item's state but only this class can replace the item.
 */
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Monolith.Windows.ViewModels;
using RalnoVan.Monolith.Windows.Views;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using Microsoft.Win32;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Extensions;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.Windows;
using Exception = System.Exception;
using WPFLocalizeExtension.Engine;

namespace RalnoVan.Monolith.Windows.Services
{
    [Export(typeof(IMenuLoaderService))]
    public partial class FileMenuLoaderService : IMenuLoaderService
    {
        /// <summary>
        /// Key under which the chosen capture folder is stored in the app settings. It is public so
        /// other classes read and write the same entry, and changing the text means values saved
        /// under the old key are no longer found.
        /// </summary>
        public const string SELECTED_CAPTURE_FOLDER_SETTINGS_KEY = "selectedCaptureFolder";

        #region ~~ :..Local Variables..: ~~

        private readonly IEventAggregator _eventAggregator;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private readonly IPcapWriterService _pcapFileService;
        /// <summary>
        /// Internal rather than private, so other types in this assembly can reach the menu service
        /// through an instance of this class.
        /// </summary>
        internal readonly IMenuService ItsMenuService;
        private readonly ILaunchEyePaService _launchEyePaService;
        private readonly ScanningStateModel _scanningStateModel;
        private readonly IZipFileHandlerService _zipFileHandlerService;
        private readonly IWsxDataModel _wsxDataModel;
        /// <summary>
        /// Not readonly and null at first, so these device menu services can be assigned after
        /// construction, and code using them has to cope with null until then.
        /// </summary>
        private PacketAnalyzerToolsMenuService _packetAnalyzerDevicesMenuService = null;
        private WiFiExplorerDevicesMenuService _wifiExplorerDevicesMenuService = null;

        /// <summary>
        /// MEF fills this Lazy import, and the logger instance itself is only created on the first
        /// access to Value.
        /// </summary>
        [Import]
        private Lazy<RalnoVan.UnilyticsLogger.Interfaces.IUnilyticsLogger> _logger;

        /// <summary>
        /// Both flags start false and belong to the instance, so each service tracks its own start
        /// and stop requests.
        /// </summary>
        private bool _requestedStart = false;
        private bool _requestedStop = false;
        /// <summary>
        /// Imported lazily, so the preferences view model is only created when Value is first read
        /// rather than when this service is composed.
        /// </summary>
        [Import]
        private Lazy<PreferencesWindowViewModel> _preferencesWindowViewModel;

        /// <summary>
        /// Backing fields for the public menu item properties below, whose private setters keep
        /// replacement of the items inside this class.
        /// </summary>
        private MGMenuItem _resumeScanningMenuItem;
        private MGMenuItem _launchAsAdminMenuItem;
        private MGMenuItem _stopCaptureMenuItem;
        private MGMenuItem _startCaptureMenuItem;
        private MGMenuItem _saveRecentCaptureMenuItem;
        private MGMenuItem _anonymizedSaveRecentCaptureMenuItem;
        private MGMenuItem _chooseScanningModeMenu;

        #endregion ~~ :..End of ::(Local Variables)..: ~~

        #region ~~ :..Public Members..: ~~

        /// <summary>
        /// Get-only auto-property, so it can only be set in a constructor and stays 0 if none sets
        /// it.
        /// </summary>
        public int ItsTopLevelPreferredPosition { get; }

        /// <summary>
        /// 
        /// Resume Scanning button from the top menu that can be found on "Main Menu" on the application for Tonic.
        /// 
        /// </summary>
        public MGMenuItem ItsResumeScanningMenuItem
        {
            get { return _resumeScanningMenuItem; }
            private set { _resumeScanningMenuItem = value; }
        }

        /// <summary>
        /// 
        /// Launch as administrator by choice of the End User.
        /// 
        /// </summary>
        public MGMenuItem ItsLaunchAsAdminMenuItem
        {
            get { return _launchAsAdminMenuItem; }
            private set { _launchAsAdminMenuItem = value; }
        }

        public MGMenuItem ItsStopCaptureMenuItem
        {
            get { return _stopCaptureMenuItem; }
            private set { _stopCaptureMenuItem = value; }
        }

        public MGMenuItem ItsStartCaptureMenuItem
        {
            get { return _startCaptureMenuItem; }
            private set { _startCaptureMenuItem = value; }
        }

        /// <summary>
        /// The property names use Pcap while the backing fields use Capture, and both pairs refer
        /// to the same two save items.
        /// </summary>
        public MGMenuItem ItsSaveRecentPcapMenuItem
        {
            get { return _saveRecentCaptureMenuItem; }
            private set { _saveRecentCaptureMenuItem = value; }
        }

        public MGMenuItem ItsAnonymizeSaveRecentPcapMenuItem
        {
            get { return _anonymizedSaveRecentCaptureMenuItem; }
            private set { _anonymizedSaveRecentCaptureMenuItem = value; }
        }

        public MGMenuItem ItsChooseScanningModeMenuItem
        {
            get { return _chooseScanningModeMenu; }
            private set { _chooseScanningModeMenu = value; }
        }

        #endregion ~~ :..End of ::(Public Members)..: ~~
    }
}
