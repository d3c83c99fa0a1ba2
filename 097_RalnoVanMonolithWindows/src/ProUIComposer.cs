/*
 * MEF builds this part by filling every [Import] field with the exported views, view models and
 * services the Pro UI is assembled from. Field imports are assigned after the constructor runs, so
 * a constructor cannot use them. Once all imports are set, the container calls OnImportsSatisfied
 * through IPartImportsSatisfiedNotification, and that is the earliest point where they can be read
 * safely. The few fields without [Import] keep the composer's own state: language flag, event
 * aggregator, localizer, app state and current file name. Skin lists the light and dark theme
 * choices.
 */
using System;
using System.Windows.Markup;          
using System.Windows.Threading;       
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Capture.Pcap.Services;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Managers;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Local.WiSpy.Interfaces;
using RalnoVan.Local.WiSpy.Services;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.Monolith.Windows.Resources;   
using RalnoVan.Monolith.Windows.Services;    
using RalnoVan.Monolith.Windows.Views;       
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.Views;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.WiFiAnalytics.Services;
using RalnoVan.Inssider.Windows;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Views;
using WPFLocalizeExtension.Engine;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Infrastructure.Windows.ViewModels;
using RalnoVan.Infrastructure.Events;                 
using Microsoft.Practices.Prism.Regions;              
using RalnoVan.Infrastructure.Windows.MenuManager;    
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Monolith.Windows.ViewModels;           
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.Inssider.Services;   


namespace RalnoVan.Monolith.Windows
{
    /// <summary>Composer for everything the Pro needs</summary>
    [Export]
    public partial class ProUIComposer : IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Not imported, so it holds false until code in this class sets it.
        /// </summary>
        private bool _isNotEnglish;
        /// <summary>
        /// _events and _localizer are readonly and not imported, so only a constructor of this
        /// class can assign them, and they never change afterwards.
        /// </summary>
        private readonly IEventAggregator _events;
        private readonly ILocalizer _localizer;
        /// <summary>
        /// Not imported; it starts as InitializingScanners, the zero value of TonicAppState, until
        /// code here assigns another state.
        /// </summary>
        private TonicAppState _appState;

        #region Imports

        /// <summary>
        /// MEF fills private, protected and public fields alike; the protected ones are also
        /// reachable from subclasses.
        /// </summary>
        [Import]
        protected DashboardView _dashboardView;
        [Import]
        protected DashboardViewModel _dashboardViewModel;
        [Import]
        protected IRegionManager _regionManager;
        [Import]
        private MenuUserControl _menuUserControl;
        [Import]
        private WiFiAnalyticsService _wifiAnalyticsService;
        [Import]
        private Infrastructure.Windows.Interfaces.IFileDropHandler _fileDropHandler;
        /// <summary>
        /// The global:: prefix resolves Shell from the root namespace rather than relative to
        /// RalnoVan.Monolith.Windows.
        /// </summary>
        [Import]
        protected global::RalnoVan.Infrastructure.Windows.UI.Shell _shell;
        [Import]
        protected ShellViewModel _shellViewModel; //need strong reference to ShellViewModel in Main.
        [Import]
        private AppStateView _appStateView;
        [Import]
        private ChannelsTableView _channelsTableView;
        [Import]
        private GraphsView _mapView;
        [Import]
        private FiveGhzView _fiveGhzView;
        [Import]
        private TwoGhzView _twoGhzView;
        [Import]
        private WaterfallGraphRegionView _waterfallGraph;
        [Import]
        private ChannelAirtimeView _channelAirtime;
        [Import]
        private WaterfallView _waterfallView;
        [Import]
        private AllTimeGraphsView _allTimeGraphsView;
        [Import]
        private CommonTimeAxisView _commonTimeAxisView;
        [Import]
        private OverTimeViewSelectorView _overTimeViewSelectorView;
        [Import]
        private AllEssidsView _allEssidsView;
        [Import]
        private EssidDetailsView _essidDetailsView;
        [Import]
        private RadioDetailsView _radioDetailsView;
        [Import]
        private ClientDetailsView _clientDetailsView;
        [Import]
        private AllClientsView _allClientsView;
        [Import]
        private IWiSpySweepDeviceManager _wiSpyManager;
        [Import]
        private ChannelSpectrumDataProvider _wiSpySpectrumTile;
        [Import]
        private NetworkAdapterStatusView _networkAdapterStatusView;
        [Import]
        private WiSpyStatusView _wiSpyStatusView;
        [Import]
        private User _user;
        [Import]
        private IAppSettingsAccessor _appSettings;
        [Import]
        private BannerDetailsView _bannerDetailsView;
        [Import]
        private BackgroundWebService _backgroundWebService;
        [Import]
        private UserActionReporter _userActionReporter;
        /// <summary>
        /// Second import of the NetworkAdapterStatusView type, next to _networkAdapterStatusView;
        /// whether both fields hold one instance depends on that export's creation policy.
        /// </summary>
        [Import]
        private NetworkAdapterStatusView _networkAdapter;
        [Import]
        private IScannerController _scannerController;
        [Import]
        private IClientMetaDataService _clientMetaDataService;
        [Import]
        private IAccessPointMetaDataService _accessPointMetaDataService;
        [Import]
        private TreepieHelper _treepieHelper;
        [Import]
        private AppStartUpManager _appStartUpManager;
        [Import]
        private NavigationSidebarView _navigationSidebarView;
        [Import]
        private FileProgressView _fileProgressView;
        /// <summary>
        /// Plain field among the imports: MEF leaves it null, and it stays null until code here
        /// stores a file name.
        /// </summary>
        private string _currentFileName;
        [Import]
        private MemoryMonitorService _memoryMonitor;
        [Import]
        private MemoryView _memoryView;  // user friendly memory indicator
        [Import]
        private AnonymousUsageDataView _memoryViewNotification; // notify user about sharing anon data
        [Import]
        private ContinuousWritePcapService _pcapWriter;
        [Import]
        private ChannelsSelectionView _channelSelect;
        /// <summary>
        /// The save-capture window and its view model are imported separately here, while
        /// SaveCaptureView also imports a SaveCaptureViewModel of its own.
        /// </summary>
        [Import]
        private SaveCaptureView _saveCaptureView;
        [Import]
        private SaveCaptureViewModel _saveCaptureViewModel;
        #endregion Imports
    }

    // Enum representing skin options
    public enum Skin
    {
        Light, // Light theme
        Dark   // Dark theme
    }
}
