/*
 * Backs the starred-network dashboard with the observations and radios of one selected network
 * group. When a ViewTypeSelectedEvent selects the starred-network view, the view model subscribes
 * to ESSID collection and starred-network events, and each of them calls UpdateDashboard.
 * UpdateDashboard copies the group and ESSID selection from INetworkAnalysisService, syncs the two
 * observation tables, and appends BSSIDs to 2.4, 5 and 6 GHz tables that stay sorted live through
 * CollectionViewSource. The command handlers do four things: edit BSSID aliases, log feedback,
 * dismiss or reset observations, and publish events that move to the scan views. Each observation
 * change is followed by another UpdateDashboard.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Data;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Networking.Topology;
using RalnoVan.Provisioning.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using Microsoft.Practices.Prism.Commands;
using NetworkGroup = RalnoVan.WiFi.Core.Interfaces.IEssidDetails; // the built model's starred network group: one starred ESSID
namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    using Microsoft.Practices.Prism.Commands; // inside the namespace: wins over RalnoVan.Inssider's DelegateCommand
    /// <summary>
    /// MEF export built through the importing constructor. The view binds to the
    /// CollectionViewSource properties, not to the collections behind them, so the live sort
    /// descriptions apply.
    /// </summary>
    [Export]
    public class StarredNetworkDashboardViewModel : NotificationObject
    {
        /// <summary>
        /// Event name and property keys for the feedback record that ShareFeedbackCommandHandler
        /// sends to the Unilytics logger.
        /// </summary>
        private const string DASHBOARD_FEEDBACK_EVENT = "dashboard_feedback";
        private const string RESPONSE_EVENT_PROPERTY = "response";
        private const string OBSERVATIONS_EVENT_PROPERTY = "observations";
        private readonly IEventAggregator _eventAggregator;
        private readonly INetworkAnalysisService _networkAnalysisService;
        private readonly ScanningStateModel _scanningStateModel;
        private readonly IUnilyticsLogger _unilyticsLogger;
        private readonly IAdministratorService _administratorService;
        private readonly ISiteTopologyService _siteTopologyService;
        /// <summary>
        /// Backing collections for the view sources. They are created once in the constructor and
        /// then only cleared or appended to, so the view sources stay bound to the same instances.
        /// </summary>
        private ObservableCollection<BssidViewModel> _24GhzRadioCollection;
        private ObservableCollection<BssidViewModel> _5GhzRadioCollection;
        private ObservableCollection<BssidViewModel> _6GhzRadioCollection;
        private ObservableCollection<Observation> _configurationObservations;
        private ObservableCollection<Observation> _performanceObservations;
        /// <summary>
        /// Tokens from the starred-view subscriptions. Leaving the starred view uses them to
        /// unsubscribe.
        /// </summary>
        private SubscriptionToken _essidCollectionUpdatedEventToken;
        private SubscriptionToken _starredNetworkChangedEventToken;
        private int _radioCollectionsSortColumn;
        private bool _show24GhzRadios;
        private bool _show5GhzRadios;
        private bool _show6GhzRadios;
        private IEssidDetails _starredNetwork;
        private bool _hasConfigObservations;
        private bool _hasPerfObservations;
        private bool _hasAirtime;
        private bool _itsShowPaidFeaturesFlag;
        private string _itsEditableAlias;
        /// <summary>
        /// The single row that is currently in alias-edit mode, or null when no row is being
        /// edited.
        /// </summary>
        private BssidViewModel _bssidDetailsViewModelEdited;
        private bool _itsShareFeedbackFlag;
        private bool _itsInAdminMode;
        private NetworkGroup _itsSelectedGroup;
        private CollectionViewSource _itsConfigurationObservationsViewSource;
        private CollectionViewSource _itsPerformanceObservationsViewSource;
        private CollectionViewSource _24GhzRadioCollectionViewSource;
        private CollectionViewSource _5GhzRadioCollectionViewSource;
        private CollectionViewSource _6GhzRadioCollectionViewSource;
        private DelegateCommand<BssidViewModel> _listViewBssidLinkClickedCommand;
        private DelegateCommand<IEssidDetails> _linkToStarredNetworkCommand;
        private DelegateCommand<string> _itsNavigateUrlCommand;
        private DelegateCommand<BssidViewModel> _itsEditAliasHandlerCommand;
        private DelegateCommand<BssidViewModel> _itsUpdateAliasHandlerCommand;
        private DelegateCommand<BssidViewModel> _itsRestoreAliasHandlerCommand;
        private DelegateCommand<string> _itsSendFeedbackCommand;
        private DelegateCommand<Observation> _itsDismissObservationCommand;
        private DelegateCommand<Observation> _itsDeleteObservationCommand;
        private DelegateCommand _itsRestartAsAdminCommand;
        public IEssidDetails ItsStarredNetwork
        {
            get { return _starredNetwork; }
            set
            {
                // Any new network, including null, empties every table before the assignment. Rows
                // from the previous network never mix with the new one, and the next
                // UpdateDashboard pass refills the tables.
                if (value == _starredNetwork) return;
                ReinitializeObservableCollections();
                _starredNetwork = value;
                RaisePropertyChanged(() => ItsStarredNetwork);
            }
        }
        public NetworkGroup ItsSelectedGroup
        {
            get { return _itsSelectedGroup; }
            set
            {
                // ItsGroupDisplayName, ItsShowGroupSelectorFlag and ItsHasStarredNetworkFlag are
                // derived from this value, so each one gets its own notification.
                if (value == _itsSelectedGroup) return;
                _itsSelectedGroup = value;
                RaisePropertyChanged(() => ItsSelectedGroup);
                RaisePropertyChanged(() => ItsGroupDisplayName);
                RaisePropertyChanged(() => ItsShowGroupSelectorFlag);
                RaisePropertyChanged(() => ItsHasStarredNetworkFlag);
                
                // When UpdateDashboard sets this property, the service already holds the value, so
                // the method returns here and does not recurse. When the view picks group H, the
                // service is set to H, the tables are cleared, and UpdateDashboard refills them;
                // inside that call ItsSelectedGroup already equals H, so no second assignment
                // happens.
                if (value == null) return;
                if (_networkAnalysisService.CurrentSelectedNetworkGroup == value) return;
                _networkAnalysisService.CurrentSelectedNetworkGroup = value;
                ReinitializeObservableCollections();
                UpdateDashboard();
            }
        }
        
        /// <summary>
        /// Falls back step by step. If the group has a DisplayName, that is used; if not, the
        /// starred ESSID's SsidString; if both are null, the fixed "No Network Selected" text.
        /// </summary>
        public string ItsGroupDisplayName 
        {
            get
            {
                var selectedGroup = ItsSelectedGroup;
                var displayName = selectedGroup?.DisplayName;
                
                if (displayName == null)
                {
                    var starredNetwork = ItsStarredNetwork;
                    displayName = starredNetwork?.SsidString;
                }
                
                if (displayName == null)
                {
                    displayName = "No Network Selected";
                }
                
                return displayName;
            }
        }
        
        public IReadOnlyList<NetworkGroup> ItsStarredNetworkGroups
        {
            get { return _siteTopologyService?.StarredNetworkGroups; }
        }
        
        /// <summary>
        /// A null group list gives a null Count, and null &gt; 1 is false, so the selector is shown
        /// only when there are two or more groups.
        /// </summary>
        public bool ItsShowGroupSelectorFlag => 
            ItsStarredNetworkGroups?.Count > 1;
        
        public bool ItsHasStarredNetworkFlag =>
            ItsSelectedGroup != null;
        public bool ItsShow24GhzRadios
        {
            get { return _show24GhzRadios; }
            set
            {
                if (value == _show24GhzRadios) return;
                _show24GhzRadios = value;
                RaisePropertyChanged(() => ItsShow24GhzRadios);
            }
        }

        public bool ItsShow5GhzRadios
        {
            get { return _show5GhzRadios; }
            set
            {
                if (value == _show5GhzRadios) return;
                _show5GhzRadios = value;
                RaisePropertyChanged(() => ItsShow5GhzRadios);
            }
        }

        public bool ItsShow6GhzRadios
        {
            get { return _show6GhzRadios; }
            set
            {
                if (value == _show6GhzRadios) return;
                _show6GhzRadios = value;
                RaisePropertyChanged(() => ItsShow6GhzRadios);
            }
        }

        public bool ItsHasConfigObservationsFlag
        {
            get { return _hasConfigObservations; }
            set
            {
                if (value == _hasConfigObservations) return;
                _hasConfigObservations = value;
                RaisePropertyChanged(() => ItsHasConfigObservationsFlag);
            }
        }

        public bool ItsHasPerfObservationsFlag
        {
            get { return _hasPerfObservations; }
            set
            {
                if (value == _hasPerfObservations) return;
                _hasPerfObservations = value;
                RaisePropertyChanged(() => ItsHasPerfObservationsFlag);
            }
        }

        public bool ItsHasAirtimeFlag
        {
            get { return _hasAirtime; }
            set
            {
                if (value == _hasAirtime) return;
                _hasAirtime = value;
                RaisePropertyChanged(() => ItsHasAirtimeFlag);
            }
        }

        /// <summary>
        /// Unlike the other setters, this one raises PropertyChanged even when the value has not
        /// changed.
        /// </summary>
        public bool ItsShowPaidFeaturesFlag
        {
            get { return _itsShowPaidFeaturesFlag; }
            set
            {
                _itsShowPaidFeaturesFlag = value;
                RaisePropertyChanged(() => ItsShowPaidFeaturesFlag);
            }
        }

        public string ItsEditableAlias
        {
            get { return _itsEditableAlias; }
            set
            {
                if (value == _itsEditableAlias) return;
                _itsEditableAlias = value;
                RaisePropertyChanged(() => ItsEditableAlias);
            }
        }

        public bool ItsShareFeedbackFlag
        {
            get { return _itsShareFeedbackFlag; }
            set
            {
                if (value == _itsShareFeedbackFlag) return;
                _itsShareFeedbackFlag = value;
                RaisePropertyChanged(() => ItsShareFeedbackFlag);
            }
        }

        public bool ItsInAdminModeFlag
        {
            get { return _itsInAdminMode; }
            set
            {
                if (value == _itsInAdminMode) return;
                _itsInAdminMode = value;
                RaisePropertyChanged(() => ItsInAdminModeFlag);
            }
        }

        public CollectionViewSource ItsConfigurationObservationsViewSource
        {
            get { return _itsConfigurationObservationsViewSource; }
            private set { _itsConfigurationObservationsViewSource = value; }
        }

        public CollectionViewSource ItsPerformanceObservationsViewSource
        {
            get { return _itsPerformanceObservationsViewSource; }
            private set { _itsPerformanceObservationsViewSource = value; }
        }

        public CollectionViewSource Its24GhzRadioCollectionViewSource
        {
            get { return _24GhzRadioCollectionViewSource; }
            private set { _24GhzRadioCollectionViewSource = value; }
        }

        public CollectionViewSource Its5GhzRadioCollectionViewSource
        {
            get { return _5GhzRadioCollectionViewSource; }
            private set { _5GhzRadioCollectionViewSource = value; }
        }

        public CollectionViewSource Its6GhzRadioCollectionViewSource
        {
            get { return _6GhzRadioCollectionViewSource; }
            private set { _6GhzRadioCollectionViewSource = value; }
        }

        public DelegateCommand<BssidViewModel> ItsLinkToBssidCommand
        {
            get { return _listViewBssidLinkClickedCommand; }
            private set { _listViewBssidLinkClickedCommand = value; }
        }

        public DelegateCommand<IEssidDetails> ItsLinkToStarredNetworkCommand
        {
            get { return _linkToStarredNetworkCommand; }
            private set { _linkToStarredNetworkCommand = value; }
        }

        public DelegateCommand<string> ItsNavigateUrlCommand
        {
            get { return _itsNavigateUrlCommand; }
            private set { _itsNavigateUrlCommand = value; }
        }

        public DelegateCommand<BssidViewModel> ItsEditAliasCommand 
        {
            get { return _itsEditAliasHandlerCommand; }
            private set { _itsEditAliasHandlerCommand = value; }
        }

        public DelegateCommand<BssidViewModel> ItsUpdateAliasCommand
        {
            get { return _itsUpdateAliasHandlerCommand; }
            private set { _itsUpdateAliasHandlerCommand = value; }
        }

        public DelegateCommand<BssidViewModel> ItsRestoreAliasCommand
        {
            get { return _itsRestoreAliasHandlerCommand; }
            private set { _itsRestoreAliasHandlerCommand = value; }
        }

        public DelegateCommand<string> ItsSharedFeedbackCommand
        {
            get { return _itsSendFeedbackCommand; }
            private set { _itsSendFeedbackCommand = value; }
        }

        public DelegateCommand<Observation> ItsDismissObservationCommand
        {
            get { return _itsDismissObservationCommand; }
            private set { _itsDismissObservationCommand = value; }
        }

        public DelegateCommand<Observation> ItsDeleteObservationCommand
        {
            get { return _itsDeleteObservationCommand; }
            private set { _itsDeleteObservationCommand = value; }
        }

        public DelegateCommand ItsRestartAsAdminCommand
        {
            get { return _itsRestartAsAdminCommand; }
            private set { _itsRestartAsAdminCommand = value; }
        }

        /// <summary>
        /// The subscription and admin state are each read once here and not refreshed later. The
        /// tables are built before SubscribeToGlobalEvents, so an early ViewTypeSelectedEvent never
        /// finds null collections to clear.
        /// </summary>
        [ImportingConstructor]
        public StarredNetworkDashboardViewModel(IEventAggregator eventAggregator,
            INetworkAnalysisService networkAnalysisService, ScanningStateModel scanningStateModel, User user,
            IUnilyticsLogger unilyticsLogger, IAdministratorService administratorService, ISiteTopologyService siteTopologyService)
        {
            _eventAggregator = eventAggregator;
            _networkAnalysisService = networkAnalysisService;
            _scanningStateModel = scanningStateModel;
            _bssidDetailsViewModelEdited = null;
            _itsEditableAlias = null;
            _itsShareFeedbackFlag = false;
            _itsShowPaidFeaturesFlag = user.HasInssiderSubscription();
            _unilyticsLogger = unilyticsLogger;
            _administratorService = administratorService;
            _siteTopologyService = siteTopologyService;
            
            InitializeRadioTables();
            InitializeObservationsTables();
            ItsLinkToBssidCommand = new DelegateCommand<BssidViewModel>(LinkToBssidCommandHandler);
            ItsLinkToStarredNetworkCommand = new DelegateCommand<IEssidDetails>(LinkToStarredNetworkCommandHandler);
            ItsNavigateUrlCommand = new DelegateCommand<string>(NavigateUrlCommandHandler);
            ItsEditAliasCommand = new DelegateCommand<BssidViewModel>(EditAliasCommandHandler);
            ItsUpdateAliasCommand = new DelegateCommand<BssidViewModel>(UpdateAliasCommandHandler);
            ItsRestoreAliasCommand = new DelegateCommand<BssidViewModel>(RestoreAliasCommandHandler);
            ItsSharedFeedbackCommand = new DelegateCommand<string>(ShareFeedbackCommandHandler);
            ItsDismissObservationCommand = new DelegateCommand<Observation>(DismissObservationCommandHandler);
            ItsDeleteObservationCommand = new DelegateCommand<Observation>(DeleteObservationCommandHandler);
            _itsInAdminMode = _administratorService.CheckAdminMode();
            ItsRestartAsAdminCommand = new DelegateCommand(RestartAsAdminCommandHandler);
            SubscribeToGlobalEvents();
        }

        /// <summary>
        /// Both observation views re-sort live by ItsPriority, lowest first. The property path is a
        /// string resolved at runtime, so renaming the property on Observation does not produce a
        /// compile error.
        /// </summary>
        private void InitializeObservationsTables()
        {
            _configurationObservations = new ObservableCollection<Observation>();
            ItsConfigurationObservationsViewSource = new CollectionViewSource { Source = _configurationObservations };
            ItsConfigurationObservationsViewSource.IsLiveSortingRequested = true;
            ItsConfigurationObservationsViewSource.View.SortDescriptions.Add(new SortDescription("ItsPriority", ListSortDirection.Ascending));
            _performanceObservations = new ObservableCollection<Observation>();
            ItsPerformanceObservationsViewSource = new CollectionViewSource { Source = _performanceObservations };
            ItsPerformanceObservationsViewSource.IsLiveSortingRequested = true;
            ItsPerformanceObservationsViewSource.View.SortDescriptions.Add(new SortDescription("ItsPriority", ListSortDirection.Ascending));
        }
        
        /// <summary>
        /// Each band's view sorts live on the nested path ItsBssidDetails.ItsRssi, in descending
        /// order, so a radio at -40 is listed above one at -70, and rows move as their RSSI
        /// changes.
        /// </summary>
        private void InitializeRadioTables()
        {
            _24GhzRadioCollection = new ObservableCollection<BssidViewModel>();
            Its24GhzRadioCollectionViewSource = new CollectionViewSource { Source = _24GhzRadioCollection };
            Its24GhzRadioCollectionViewSource.IsLiveSortingRequested = true;
            Its24GhzRadioCollectionViewSource.View.SortDescriptions.Add(new SortDescription("ItsBssidDetails.ItsRssi", ListSortDirection.Descending));
            _5GhzRadioCollection = new ObservableCollection<BssidViewModel>();
            Its5GhzRadioCollectionViewSource = new CollectionViewSource { Source = _5GhzRadioCollection };
            Its5GhzRadioCollectionViewSource.IsLiveSortingRequested = true;
            Its5GhzRadioCollectionViewSource.View.SortDescriptions.Add(new SortDescription("ItsBssidDetails.ItsRssi", ListSortDirection.Descending));
            _6GhzRadioCollection = new ObservableCollection<BssidViewModel>();
            Its6GhzRadioCollectionViewSource = new CollectionViewSource { Source = _6GhzRadioCollection };
            Its6GhzRadioCollectionViewSource.IsLiveSortingRequested = true;
            Its6GhzRadioCollectionViewSource.View.SortDescriptions.Add(new SortDescription("ItsBssidDetails.ItsRssi", ListSortDirection.Descending));
        }
        

        /// <summary>
        /// A null row is ignored. Otherwise the row's BSSID details are published so another part
        /// of the app can switch to the scan view for that BSSID.
        /// </summary>
        public void LinkToBssidCommandHandler(BssidViewModel bssidDetailsViewModel)
        {
            if (bssidDetailsViewModel != null)
            {
                _eventAggregator.GetEvent<StateChangeRequestScanBssidEvent>().Publish(bssidDetailsViewModel.ItsBssidDetails);
            }
        }

        /// <summary>
        /// Publishes the _starredNetwork field rather than the command argument, and does nothing
        /// while no starred network is set.
        /// </summary>
        private void LinkToStarredNetworkCommandHandler(IEssidDetails starredNetwork)
        {
            if (_starredNetwork != null)
            {
                _eventAggregator.GetEvent<StateChangeRequestScanNetworkEvent>().Publish(_starredNetwork);
            }
        }

        /// <summary>
        /// Empty or whitespace URLs are ignored. Other URLs are opened through NavigationHandler
        /// with the fixed "Observations" text as the second argument.
        /// </summary>
        private void NavigateUrlCommandHandler(string url)
        {
            if (!String.IsNullOrWhiteSpace(url))
            {
                NavigationHandler.OpenLink(url, "Observations");
            }
        }

        /********************* Event aggregator subscribe methods ***************************/
        private void SubscribeToGlobalEvents()
        {
            ListenForWiFiAdapterEvents();
        }

        private void ListenForWiFiAdapterEvents()
        {
            // This is the only subscription made for the lifetime of the view model. The per-view
            // subscriptions are added and removed in ViewTypeSelected.
            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(args => ViewTypeSelected(args.ItsViewType));
        }

        /***************** View type handler ********************/
        /// <summary>
        /// The view has changed: clears the dashboard and starts or stops listening for network updates.
        /// </summary>
        /// <param name="viewType"></param>
        private void ViewTypeSelected(ViewType viewType)
        {
            ReinitializeObservableCollections(); // Clear tables so the window that was there before doesn't have leftovers.
            // The airtime flag is read again from the scanning state on each view change,
            // whichever view is selected.
            ItsHasAirtimeFlag = _scanningStateModel.DeviceCanScan();
            switch (viewType)
            {
                case ViewType.StarredNetwork:
                    // The collection-update handler is subscribed through SubscribeOnUIThread
                    // because it changes ObservableCollections bound to the view. The
                    // starred-network handler uses plain Subscribe. UpdateDashboard then fills the
                    // tables at once, without waiting for the first event.
                    _essidCollectionUpdatedEventToken = _eventAggregator.GetEvent<EssidCollectionUpdatedEvent>().SubscribeOnUIThread(EssidCollectionObserver);
                    _starredNetworkChangedEventToken = _eventAggregator.GetEvent<StarredNetworkChangedEvent>().Subscribe(OnStarredNetworkChanged);
                    UpdateDashboard();
                    break;
                default:
                    // Any view other than the starred one drops both subscriptions, if they were
                    // made, so the tables cleared above stay empty while this dashboard is not
                    // shown.
                    if (_essidCollectionUpdatedEventToken != null)
                    {
                        _eventAggregator.GetEvent<EssidCollectionUpdatedEvent>().Unsubscribe(_essidCollectionUpdatedEventToken);
                    }
                    if (_starredNetworkChangedEventToken != null)
                    {
                        _eventAggregator.GetEvent<StarredNetworkChangedEvent>().Unsubscribe(_starredNetworkChangedEventToken);
                    }
                    break;
            }
        }

        /// <summary>
        /// The event payload is not used; the dashboard is rebuilt from the analysis service's
        /// current selection.
        /// </summary>
        private void EssidCollectionObserver(ICollection<IEssidDetails> obj)
        {
            UpdateDashboard();
        }

        private  void UpdateDashboard()
        {
            //Set starred group
            var newSelection = _networkAnalysisService.CurrentSelectedNetworkGroup;
            // Both selections are pulled from the service, which holds the state. Assigning a
            // different ESSID clears the tables through the ItsStarredNetwork setter before they
            // are refilled below.
            if (ItsSelectedGroup != newSelection)
            {
                ItsSelectedGroup = newSelection;
            }

            if (ItsStarredNetwork != _networkAnalysisService.CurrentSelectedEssid)
            {
                ItsStarredNetwork = _networkAnalysisService.CurrentSelectedEssid;
            }

            // The group list can change on its own at any update, so it and the selector flag are
            // always re-announced, even when the selection did not change.
            RaisePropertyChanged(() => ItsStarredNetworkGroups);
            RaisePropertyChanged(() => ItsShowGroupSelectorFlag);
            
            //if no starred group, exit
            if(ItsSelectedGroup == null)
                return;
            
            //These next two loops update existing observations and object collections. For some reason when an observation
            //ceases to exist or become un-dismissable, if we don't do this, the UI will continue to display an obsolete observation.
            var currentConfigurationObservations = _networkAnalysisService.CurrentSelectedConfigurationObservations.ToList();
            // For each observation table: if any shown item is missing from the service's current
            // list, the whole table is cleared and refilled. Shown {A,B} with current {B,C} clears
            // the table and then adds B and C. Shown {A} with current {A,C} only adds C.
            // Membership uses Observation's Contains equality.
            bool reinitializeConfigurationObservationCollection = false;
            foreach (var observation in _configurationObservations)
            {
                if (!currentConfigurationObservations.Contains(observation))
                {
                    reinitializeConfigurationObservationCollection = true;
                    break;
                }
            }

            if (reinitializeConfigurationObservationCollection)
            {
                _configurationObservations.Clear();
            }

            foreach (var observation in currentConfigurationObservations)
            {
                if(!_configurationObservations.Contains(observation))
                {
                    _configurationObservations.Add(observation);
                    // The flag is set here only when an item is added;
                    // ReinitializeObservableCollections is what sets it back to false.
                    ItsHasConfigObservationsFlag = true;
                }
            }

            var currentPerformanceObservations = _networkAnalysisService.CurrentSelectedPerformanceObservations.ToList();
            bool reinitializePerformanceObservationCollection = false;
            foreach (var observation in _performanceObservations)
            {
                if (!currentPerformanceObservations.Contains(observation))
                {
                    reinitializePerformanceObservationCollection = true;
                    break;
                }
            }

            if (reinitializePerformanceObservationCollection)
            {
                _performanceObservations.Clear();
            }

            foreach (var observation in currentPerformanceObservations)
            {
                if(!_performanceObservations.Contains(observation))
                {
                    _performanceObservations.Add(observation);
                    ItsHasPerfObservationsFlag = true;
                }
            }
            
            // The BSSIDs from every ESSID in the group are collected into one list before it is
            // split by band, so a multi-ESSID group shows all its radios in the same three tables.
            var allObservationBssids = new List<IBssidDetails>();
            foreach (var essid in ItsSelectedGroup.Essids)
            {
                var observationBssids = SiteTopologyProcessor.PreferedHierarchyObservationBssids(essid);  
                var observationBssidsDetails = observationBssids.ItsBssidDetails();

                allObservationBssids.AddRange(observationBssidsDetails);                
            }

            // Each BSSID goes to at most one band list, based on GetChannelBand; a BSSID in any
            // other band is not shown.
            List<IBssidDetails> bssids24 = allObservationBssids.Where(bssid => bssid.GetChannelBand() == ChannelBand.GHz2).ToList();
            List<IBssidDetails> bssids5 = allObservationBssids.Where(x => x.GetChannelBand() == ChannelBand.GHz5).ToList();
            List<IBssidDetails> bssids6 = allObservationBssids.Where(x => x.GetChannelBand() == ChannelBand.GHz6).ToList();

            // Each table's visibility follows whether the current data has radios in that band,
            // even if old rows are still in the collection.
            ItsShow24GhzRadios = bssids24.Count() > 0;
            foreach (var bssidDetails in bssids24)
            {
                // Duplicates are found by reference equality on the IBssidDetails instance. Radios
                // are only appended here; they are removed only when
                // ReinitializeObservableCollections clears the tables.
                if (!_24GhzRadioCollection.Any(radio => radio.ItsBssidDetails == bssidDetails))
                {
                    var newBssid = new BssidViewModel(bssidDetails);
                    _24GhzRadioCollection.Add(newBssid);
                }
            }

            ItsShow5GhzRadios = bssids5.Count() > 0;
            foreach (var bssidDetails in bssids5)
            {
                if (!_5GhzRadioCollection.Any(radio => radio.ItsBssidDetails == bssidDetails))
                {
                    var newBssid = new BssidViewModel(bssidDetails);
                    _5GhzRadioCollection.Add(newBssid);
                }
            }

            ItsShow6GhzRadios = bssids6.Count() > 0;
            foreach (var bssidDetails in bssids6)
            {
                if (!_6GhzRadioCollection.Any(radio => radio.ItsBssidDetails == bssidDetails))
                {
                    var newBssid = new BssidViewModel(bssidDetails);
                    _6GhzRadioCollection.Add(newBssid);
                }
            }
        }

        /// <summary>
        /// Clears all five tables and resets the two observation flags. The show-radio flags and
        /// the airtime flag are left unchanged until the next UpdateDashboard or view change.
        /// </summary>
        private void ReinitializeObservableCollections()
        {
            _24GhzRadioCollection.Clear();
            _5GhzRadioCollection.Clear();
            _6GhzRadioCollection.Clear();
            _configurationObservations.Clear();
            _performanceObservations.Clear();
            ItsHasConfigObservationsFlag = false;
            ItsHasPerfObservationsFlag = false;
            
        }

        /// <summary>
        /// Only one row can be in edit mode at a time: the previously edited row is switched off
        /// first. The edit box starts with the row's current notes, or its BSSID when it has no
        /// notes.
        /// </summary>
        private void EditAliasCommandHandler(BssidViewModel bssidDetailsViewModel)
        {
            if (bssidDetailsViewModel == null) return;

            if (_bssidDetailsViewModelEdited != null)
            {
                _bssidDetailsViewModelEdited.ItsEditAliasFlag = false;
            }

            ItsEditableAlias = bssidDetailsViewModel.ItsBssidDetails.ItsUserNotesOrBssid();
            _bssidDetailsViewModelEdited = bssidDetailsViewModel;
            _bssidDetailsViewModelEdited.ItsEditAliasFlag = true;
        }

        /// <summary>
        /// The notes are written before ItsUserNotesOrBssid is read, so the access point receives
        /// the new alias. An empty edit box may cause the BSSID to be used instead, if
        /// ItsUserNotesOrBssid falls back that way. AccessPointMetaDataChangedEvent is published in
        /// every case, even when there is no access point.
        /// </summary>
        private void UpdateAliasCommandHandler(BssidViewModel bssidDetailsViewModel)
        {
            if (bssidDetailsViewModel == null) return;

            bssidDetailsViewModel.ItsEditAliasFlag = false;
            _bssidDetailsViewModelEdited = null;
            bssidDetailsViewModel.ItsBssidDetails.ItsSetUserNotes(ItsEditableAlias);
            ItsEditableAlias = null;

            if (bssidDetailsViewModel.ItsBssidDetails.ItsAccessPoint() != null)
            {
                bssidDetailsViewModel.ItsBssidDetails.ItsAccessPoint().ItsSetAlias(bssidDetailsViewModel.ItsBssidDetails.ItsUserNotesOrBssid());
            }
            
            _eventAggregator.GetEvent<AccessPointMetaDataChangedEvent>().Publish(bssidDetailsViewModel.ItsBssidDetails);
        }

        /// <summary>
        /// Leaves edit mode and discards the typed text; the stored notes are not changed.
        /// </summary>
        private void RestoreAliasCommandHandler(BssidViewModel bssidDetailsViewModel)
        {
            if (bssidDetailsViewModel == null) return;

            bssidDetailsViewModel.ItsEditAliasFlag = false;
            _bssidDetailsViewModelEdited = null;
            ItsEditableAlias = null;
        }

        /// <summary>
        /// Sets the shared flag for the view and logs the feedback text together with the
        /// configuration ids of every observation currently shown.
        /// </summary>
        private void ShareFeedbackCommandHandler(string feedback)
        {
            ItsShareFeedbackFlag = true;
            
            string observations = GetObservationsString();
            _unilyticsLogger.LogEvent(DASHBOARD_FEEDBACK_EVENT,
                new Dictionary<string, string>()
                {
                    {RESPONSE_EVENT_PROPERTY, feedback},
                    {OBSERVATIONS_EVENT_PROPERTY, observations},
                }
            );
        }

        /// <summary>
        /// Configuration observations come first, then performance ones, joined by commas. Ids x
        /// and y with z give "x,y,z", and two empty tables give an empty string.
        /// </summary>
        private string GetObservationsString()
        {
            var combinedObservationsString = _configurationObservations.Select(c => c.ItsConfigurationId)
                .ToArray()
                .Concat(_performanceObservations.Select(c => c.ItsConfigurationId).ToArray());
                
            return string.Join(",", combinedObservationsString);
        }

        /// <summary>
        /// After the service ignores the observation, UpdateDashboard no longer finds it in the
        /// current list. That triggers the clear-and-refill path, which removes it from the view.
        /// </summary>
        private void DismissObservationCommandHandler(Observation observation)
        {
            _networkAnalysisService.IgnoreObservation(observation);
            UpdateDashboard();
        }

        /// <summary>
        /// Resets the observation in the service, then resynchronizes the tables the same way
        /// dismissal does.
        /// </summary>
        private void DeleteObservationCommandHandler(Observation observation)
        {
            _networkAnalysisService.ResetObservation(observation);
            UpdateDashboard();
        }

        private void RestartAsAdminCommandHandler()
        {
            _administratorService.RestartApplication();
        }

        /// <summary>
        /// The ESSID argument is not used; UpdateDashboard reads the new selection from the
        /// analysis service.
        /// </summary>
        private void OnStarredNetworkChanged(IEssidDetails starredEssid)
        {
            UpdateDashboard();
        }
    }
}
