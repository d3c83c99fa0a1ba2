/*
 * Composes the main application UI from MEF parts. The container constructs the class and then
 * fills every [Import] field: views, view models, services, and the Prism IRegionManager. Only
 * after that does it call OnImportsSatisfied, so these fields are still null inside the
 * constructor and must not be used there. The readonly fields carry no [Import] and no
 * initializer, so a constructor must assign them. Each plain [Import] needs exactly one matching
 * export; zero or several make composition fail.
 */
using RalnoVan.Capture.Pcap.Services;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Windows.Views;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Infrastructure.Windows.ViewModels;
using RalnoVan.Local.WiSpy.Services;
using RalnoVan.Monolith.Windows.Magpie;
using RalnoVan.Monolith.Windows.Services;
using RalnoVan.Monolith.Windows.Views;
using RalnoVan.Monolith.Windows.ViewModels;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.NetworksPresenter.Windows.Views;
using RalnoVan.Provisioning.Events;
using RalnoVan.Provisioning.Models;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFiAnalytics.Services;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Networking;
using RalnoVan.Provisioning;
using RalnoVan.Provisioning.Services;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Tonic.Common;
using RalnoVan.Cloud;
using RalnoVan.Infrastructure.Windows;
using Microsoft.VisualBasic;
using RalnoVan.Cloud.Models;
using RalnoVan.Infrastructure.Utils;
using RalnoVan.Infrastructure;
using RalnoVan.WiPry;
using RalnoVan.WiPry.Enums;
using RalnoVan.Tonic.Common.Enums;

namespace RalnoVan.Monolith.Windows
{
    [Export]
    public partial class ProUIComposer : IPartImportsSatisfiedNotification
    {
        #region Fields

        /// <summary>
        /// Protected rather than private, so a derived composer can reach the dashboard, region
        /// manager, shell and their view models; MEF sets non-public fields just as it sets public
        /// ones.
        /// </summary>
        [Import]
        protected DashboardView _dashboardView;

        [Import]
        protected DashboardViewModel _dashboardViewModel;

        /// <summary>
        /// Prism's region manager, through which views are put into regions that are declared by
        /// name.
        /// </summary>
        [Import]
        protected IRegionManager _regionManager;

        [Import]
        private MenuUserControl _menuUserControl;

        [Import]
        private WiFiAnalyticsService _wifiAnalyticsService;

        [Import]
        private IFileDropHandler _fileDropHandler;

        [Import]
        protected Shell _shell;

        [Import]
        protected ShellViewModel _shellViewModel;

        [Import]
        private AppStateView _appstateView;

        [Import]
        private GraphsView _graphView;

        [Import]
        private ChannelsTableView _channelsView;

        [Import]
        private ChannelsPageDensityView _percentageBusyView;

        [Import]
        private ChannelsPageWaterfallView _waterfallView;

        [Import]
        private AssessmentView _assessmentView;

        [Import]
        private AllTimeGraphsView _alltimeView;

        [Import]
        private CommonTimeAxisView _commontimeView;

        [Import]
        private OverTimeViewSelectorView _overtimeView;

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
        private CaptureNavigatorEventGraphView _captureNavigatorEventGraphView;

        [Import]
        private ChannelSpectrumDataProvider _channelSpectrumDataProvider;

        [Import]
        private NetworkAdapterStatusView _networkAdapterStatusView;

        [Import]
        private SweepDeviceStatusView _deviceStatus;

        [Import]
        private User _user;

        [Import]
        private IAppSettingsAccessor _userAppSettingsAccessor;

        [Import]
        private BannerDetailsView _bannerDetailsView;

        [Import]
        private BackgroundWebService _backgroundWebService;

        [Import]
        private UserActionReporter _userActionReporter;

        /// <summary>
        /// Same type as _networkAdapterStatusView. Under MEF's default shared policy both fields
        /// get one instance unless that view is exported as NonShared, and a WPF element can have
        /// only one visual parent at a time.
        /// </summary>
        [Import]
        private NetworkAdapterStatusView _dualScanStatusView;

        [Import]
        private IScannerController _scannerController;

        [Import]
        private IClientMetaDataService _clientMetaDataService;

        [Import]
        private IAccessPointMetaDataService _accessPointMetaDataService;

        [Import]
        private TreepieHelper _treepieHelper;

        [Import]
        private AppStartUpManager _appStartup;

        [Import]
        private NavigationView _navigationView;

        [Import]
        private FileProgressView _fileProgressView;

        private bool _uiCompositionStarted;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Defaults to 0, which is both InitializingScanners and None, until it is assigned.
        /// </summary>
        private TonicAppState _appState;
        private readonly ILocalizer _localizer;
        /// <summary>
        /// Only the field is readonly; the ScanningStateModel object it points to can still change.
        /// </summary>
        private readonly ScanningStateModel _scanningState;
        private readonly ITemporaryFolderAccessController _temporaryFolderAccessController;
        private string defaultAppInstanceName = "";

        [Import]
        private MemoryMonitorService _memoryMonitorService;

        [Import]
        private MemoryView _memoryView;

        [Import]
        private AnonymousUsageDataView _anonymousUsageDataView;

        [Import]
        private ContinuousWritePcapService _continuousWritePcapService;

        [Import]
        private ChannelsSelectionView _channelsSelectionView;

        /// <summary>
        /// WPF will not show a Window again after it has been closed, so this imported instance can
        /// be used only until its first close.
        /// </summary>
        [Import]
        private SaveCaptureView _saveCaptureView;
        #endregion

        /// <summary>
        /// Outside the Fields region but imported like the rest; under the default shared policy it
        /// is the same view model instance that SaveCaptureView imports.
        /// </summary>
        [Import]
        private SaveCaptureViewModel _saveCaptureViewModel;
    }
}
