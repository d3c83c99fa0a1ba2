/*
 * Tracks which top-level view and which network, BSSID and client drill-down the user is on, and
 * exposes breadcrumb texts, visibility flags, a view-switch command and a back command for
 * binding. Events from the event aggregator (scanning state, view type, live status, observation
 * count, sweep capture, default view) update _viewType, the breadcrumbs and a lock-guarded stack
 * of NavigationState entries. User actions go the other way: the commands publish request events
 * rather than altering ScanningStateModel, so what they finally show depends on the events that
 * come back. While a BSSID or client is being scanned, a scan-cycle subscription refreshes the
 * breadcrumbs from ScanningStateModel after each cycle, and the next state or view change drops
 * it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.NetworksPresenter.Windows.Models;

using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;

using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// Exported through MEF and built by the importing constructor, which supplies the event
    /// aggregator and the shared scanning-state model.
    /// </summary>
    [Export]
    public class NavigationViewModel : NotificationObject
    {
        #region Fields

        /// <summary>
        /// Guards every read and change of the back navigation stack made inside this class; the
        /// nested locks taken through HandleIdleStateEntered succeed because C# locks are
        /// re-entrant on the same thread.
        /// </summary>
        private readonly object _lockObject = new object();
        private readonly IEventAggregator _eventAggregator;
        private readonly ScanningStateModel _scanningStateModel;
        /// <summary>
        /// Current top-level view; CanExecuteViewSwitch compares against it and
        /// SetBreadCrumbsVisibility turns it into one visible top-level breadcrumb.
        /// </summary>
        private ViewType _viewType;
        private int _observationCount;
        /// <summary>
        /// Starts true, so the first LiveStatusChangedEvent carrying true leaves the back stack
        /// intact.
        /// </summary>
        private bool _isLive = true;
        private bool _viewSwitcherPopupOpenFlag;
        private bool _backButtonEnabledFlag;
        private bool _viewSwitchPopupEnabledFlag;

        /// <summary>
        /// Last selection read from the model; HandleBreadcrumbItemSelected publishes these when
        /// the user clicks back up the breadcrumb trail.
        /// </summary>
        private IEssidDetails _selectedEssid;
        private IBssidDetails _selectedBssid;

        private bool _assessmentBreadcrumbVisibility;
        private bool _networksBreadcrumbVisibility;
        private bool _clientsBreadcrumbVisibility;
        private bool _channelsBreadcrumbVisibility;
        private bool _essidBreadcrumbItemVisibility;
        private bool _bssidBreadcrumbItemVisibility;
        private bool _clientBreadcrumbItemVisibility;

        private string _essidBreadcrumbItemText;
        private string _bssidBreadcrumbItemText;
        private string _clientBreadcrumbItemText;

        /// <summary>
        /// Null whenever no scan-cycle subscription is held; RegisterForScanCompletedEvents and
        /// UnregisterForEvents keep it in step with the subscription.
        /// </summary>
        private SubscriptionToken _scanCycleCompletedSubscriptionToken;

        private DelegateCommand<object> _viewTypeSelectedCommand;
        private DelegateCommand<object> _networksBreadcrumbItemSelectedCommand;
        private DelegateCommand _backButtonCommand;

        /// <summary>
        /// Most recent location on top; the bottom entry counts as the current location, so going
        /// back needs at least two entries.
        /// </summary>
        private Stack<NavigationState> _backNavigationStack;

        #endregion

        #region Properties

        /// <summary>
        /// Each setter below returns early on an equal value, so PropertyChanged is raised only on
        /// a real change.
        /// </summary>
        public bool ItsViewSwitcherPopupOpenFlag
        {
            get { return _viewSwitcherPopupOpenFlag; }

            set
            {
                if (value == _viewSwitcherPopupOpenFlag)
                {
                    return;
                }

                _viewSwitcherPopupOpenFlag = value;
                RaisePropertyChanged(() => ItsViewSwitcherPopupOpenFlag);
            }
        }

        public bool ItsEssidBreadcrumbItemVisibility
        {
            get { return _essidBreadcrumbItemVisibility; }

            set
            {
                if (value == _essidBreadcrumbItemVisibility)
                {
                    return;
                }

                _essidBreadcrumbItemVisibility = value;
                RaisePropertyChanged(() => ItsEssidBreadcrumbItemVisibility);
            }
        }

        public bool ItsBssidBreadcrumbItemVisibility
        {
            get { return _bssidBreadcrumbItemVisibility; }

            set
            {
                if (value == _bssidBreadcrumbItemVisibility)
                {
                    return;
                }

                _bssidBreadcrumbItemVisibility = value;
                RaisePropertyChanged(() => ItsBssidBreadcrumbItemVisibility);
            }
        }

        public bool ItsClientBreadcrumbItemVisibility
        {
            get { return _clientBreadcrumbItemVisibility; }

            set
            {
                if (value == _clientBreadcrumbItemVisibility)
                {
                    return;
                }

                _clientBreadcrumbItemVisibility = value;
                RaisePropertyChanged(() => ItsClientBreadcrumbItemVisibility);
            }
        }

        /// <summary>
        /// Setting a breadcrumb text also drives its visibility: null and empty both hide the item.
        /// Because the check uses string equality, changing null to empty still counts as a change,
        /// though the item stays hidden.
        /// </summary>
        public string ItsEssidBreadcrumbItemText
        {
            get { return _essidBreadcrumbItemText; }

            set
            {
                if (value == _essidBreadcrumbItemText)
                {
                    return;
                }

                _essidBreadcrumbItemText = value;
                ItsEssidBreadcrumbItemVisibility = !string.IsNullOrEmpty(_essidBreadcrumbItemText);
                RaisePropertyChanged(() => ItsEssidBreadcrumbItemText);
            }
        }

        public string ItsBssidBreadcrumbItemText
        {
            get { return _bssidBreadcrumbItemText; }

            set
            {
                if (value == _bssidBreadcrumbItemText)
                {
                    return;
                }

                _bssidBreadcrumbItemText = value;
                ItsBssidBreadcrumbItemVisibility = !string.IsNullOrEmpty(_bssidBreadcrumbItemText);
                RaisePropertyChanged(() => ItsBssidBreadcrumbItemText);
            }
        }

        public string ItsClientBreadcrumbItemText
        {
            get { return _clientBreadcrumbItemText; }

            set
            {
                if (value == _clientBreadcrumbItemText)
                {
                    return;
                }

                _clientBreadcrumbItemText = value;
                ItsClientBreadcrumbItemVisibility = !string.IsNullOrEmpty(_clientBreadcrumbItemText);
                RaisePropertyChanged(() => ItsClientBreadcrumbItemText);
            }
        }

        /// <summary>
        /// The four top-level breadcrumb flags are written together by SetBreadCrumbsVisibility, so
        /// at most one of them is true after it runs.
        /// </summary>
        public bool ItsAssessmentBreadcrumbVisibility
        {
            get { return _assessmentBreadcrumbVisibility; }

            set
            {
                if (value == _assessmentBreadcrumbVisibility)
                {
                    return;
                }

                _assessmentBreadcrumbVisibility = value;
                RaisePropertyChanged(() => ItsAssessmentBreadcrumbVisibility);
            }
        }

        public bool ItsNetworksBreadcrumbVisibility
        {
            get { return _networksBreadcrumbVisibility; }

            set
            {
                if (value == _networksBreadcrumbVisibility)
                {
                    return;
                }

                _networksBreadcrumbVisibility = value;
                RaisePropertyChanged(() => ItsNetworksBreadcrumbVisibility);
            }
        }

        public bool ItsClientsBreadcrumbVisibility
        {
            get { return _clientsBreadcrumbVisibility; }

            set
            {
                if (value == _clientsBreadcrumbVisibility)
                {
                    return;
                }

                _clientsBreadcrumbVisibility = value;
                RaisePropertyChanged(() => ItsClientsBreadcrumbVisibility);
            }
        }

        public bool ItsChannelsBreadcrumbVisibility
        {
            get { return _channelsBreadcrumbVisibility; }

            set
            {
                if (value == _channelsBreadcrumbVisibility)
                {
                    return;
                }

                _channelsBreadcrumbVisibility = value;
                RaisePropertyChanged(() => ItsChannelsBreadcrumbVisibility);
            }
        }

        public bool ItsIsLiveFlag
        {
            get { return _isLive; }

            set
            {
                if (value == _isLive)
                {
                    return;
                }

                _isLive = value;
                RaisePropertyChanged(() => ItsIsLiveFlag);
            }
        }

        /// <summary>
        /// Fed straight from NetworkObservationCountChangedEvent through UpdateObservationCount.
        /// </summary>
        public int ItsObservationCount
        {
            get { return _observationCount; }
            set
            {
                if (value == _observationCount)
                {
                    return;
                }

                _observationCount = value;
                RaisePropertyChanged(() => ItsObservationCount);
            }
        }

        /// <summary>
        /// Written by HandleIdleStateEntered from the stack size, and set directly by the
        /// live-status, sweep-capture and default-view handlers.
        /// </summary>
        public bool ItsBackButtonEnabledFlag
        {
            get { return _backButtonEnabledFlag; }

            set
            {
                if (_backButtonEnabledFlag == value)
                {
                    return;
                }

                _backButtonEnabledFlag = value;
                RaisePropertyChanged(() => ItsBackButtonEnabledFlag);
            }
        }

        public bool ItsViewSwitchPopupEnabledFlag
        {
            get { return _viewSwitchPopupEnabledFlag; }

            set
            {
                if (_viewSwitchPopupEnabledFlag == value)
                {
                    return;
                }

                _viewSwitchPopupEnabledFlag = value;
                RaisePropertyChanged(() => ItsViewSwitchPopupEnabledFlag);
            }
        }

        /// <summary>
        /// Bound to the view switcher; its can-execute check disables the entry for the view
        /// already shown.
        /// </summary>
        public DelegateCommand<object> ItsViewTypeSelectedCommand
        {
            get { return _viewTypeSelectedCommand; }
            private set { _viewTypeSelectedCommand = value; }

        }
        /// <summary>
        /// Receives ScanningState names, not ViewType names, from the breadcrumb items.
        /// </summary>
        public DelegateCommand<object> ItsNetworksBreadcrumbItemSelectedCommand
        {
            get { return _networksBreadcrumbItemSelectedCommand; }
            private set { _networksBreadcrumbItemSelectedCommand = value; }

        }
        public DelegateCommand ItsBackNavigationButtonCommand
        {
            get
            {
                return _backButtonCommand;
            }
            set
            {
                _backButtonCommand = value;
            }
        }

        /// <summary>
        /// Exposes the live stack object.
        /// </summary>
        public Stack<NavigationState> ItsBackNavigationStack
        {
            get
            {
                return _backNavigationStack;
            }
            private set
            {
                _backNavigationStack = value;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Initial state and commands must exist before subscribing, because any handler can run as
        /// soon as it is subscribed and dereferences the stack and the commands.
        /// </summary>
        [ImportingConstructor]
        public NavigationViewModel(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel)
        {
            _eventAggregator = eventAggregator;
            _scanningStateModel = scanningStateModel;

            InitializeCommands();
            InitializeEventSubscriptions();
        }
        #endregion

        #region Public methods

        #endregion

        #region Private methods

        #region Initialization

        private void InitializeCommands()
        {
            // Fields are set directly here, so no PropertyChanged is raised for them; the networks
            // breadcrumb starts visible even though the view is Assessment, and that visibility
            // also lets HandleScanCycleCompletedEvent act until the breadcrumbs are next
            // recomputed.
            _viewType = ViewType.Assessment;
            _networksBreadcrumbVisibility = true;
            _scanCycleCompletedSubscriptionToken = null;
            ItsBackButtonEnabledFlag = false;
            ItsViewSwitchPopupEnabledFlag = true;
            // Only the view-switch command has a can-execute check; the breadcrumb and back
            // commands are always enabled.
            _viewTypeSelectedCommand = new DelegateCommand<object>(HandleMenuButtonSelected, CanExecuteViewSwitch);
            _networksBreadcrumbItemSelectedCommand = new DelegateCommand<object>(HandleBreadcrumbItemSelected);
            _backButtonCommand = new DelegateCommand(ItsBackNavigationButtonCommandHandler);
            _backNavigationStack = new Stack<NavigationState>();
        }

        /// <summary>
        /// Initialize the event subscriptions
        /// </summary>
        private void InitializeEventSubscriptions()
        {
            _eventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(HandleScanningStateChanged);
            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(args =>
            {
                HandleViewTypeSelected(args);
            });
            _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(HandleLiveStateChanged);
            _eventAggregator.GetEvent<NetworkObservationCountChangedEvent>().Subscribe(UpdateObservationCount);
            // A sweep device becoming the primary capture resets navigation to a single Channels
            // entry.
            _eventAggregator.GetEvent<SweepDeviceSetAsPrimaryCaptureEvent>().Subscribe(arg => HandleSweepCaptureSelected(arg));
            _eventAggregator.GetEvent<RequestDefaultAppViewEvent>().Subscribe(arg => HandleSwitchView(arg));
        }

        private void HandleSweepCaptureSelected(EventArgs a)
        {
            this.ItsBackNavigationStack.Clear();
            // Channels is a named member of ViewType, so this pushes a view-type entry; the stack
            // then holds one entry, and HandleIdleStateEntered disables the back button.
            ProcessBackStackStateChange(ViewType.Channels);
            this.ItsBackButtonEnabledFlag = false;
            // The view switcher is turned off until HandleSwitchView or a live-status change turns
            // it on again.
            this.ItsViewSwitchPopupEnabledFlag = false;
        }

        private void HandleSwitchView(RequestDefaultAppViewEventArgs eventArgs)
        {
            var lastActiveDevice = eventArgs.GetSelectedDefaultAdapter();
            // Only a PcapCrafter default re-enables the switcher and the back button; any other
            // adapter leaves both flags as they are.
            if (lastActiveDevice == TonicCaptureType.PcapCrafter)
            {
                this.ItsViewSwitchPopupEnabledFlag = true;
                this.ItsBackButtonEnabledFlag = true;
            }
        }

        /// <summary>
        /// Handle Models scanning state changed events.
        /// </summary>
        /// <param name="scanningState">
        /// The scanning state.
        /// </param>
        private void HandleScanningStateChanged(ScanningState scanningState)
        {
            // Any earlier scan-cycle subscription is dropped first; only the BSSID and client
            // branches below subscribe again, so in every other state the breadcrumbs stop
            // refreshing per cycle.
            UnregisterForEvents();
            // Every state except Inactive records a back-stack entry. With no argument the default
            // ViewType is passed, so the entry records a view type when that value is a named
            // member of ViewType; otherwise it snapshots the model's scanning state and
            // selections, or seeds Assessment on an empty stack.
            if (scanningState != ScanningState.Inactive)
            {
                ProcessBackStackStateChange();
            }

            switch (scanningState)
            {
                // Idle clears all three drill-down texts and recomputes the top-level breadcrumbs
                // for the current view.
                case ScanningState.Idle:
                    UpdateBreadcrumbs();
                    break;
                case ScanningState.ScanningNetwork:
                    this._viewType = ViewType.Networks;
                    this._selectedEssid = _scanningStateModel.ItsSelectedEssid;
                    // Only the network level is shown; the BSSID and client texts become empty and
                    // hidden.
                    UpdateBreadcrumbs(this._selectedEssid == null ? null : this._selectedEssid.ItsCondensedEssidName);
                    break;
                case ScanningState.ScanningBssid:
                    HandleScanningBssidEntered();
                    // Subscribing after the breadcrumbs are built lets later scan cycles refresh
                    // them from the model.
                    RegisterForScanCompletedEvents();
                    break;
                case ScanningState.ScanningClient:
                    HandleScanningClientEntered();
                    RegisterForScanCompletedEvents();
                    break;
            }
        }

        private void HandleScanningBssidEntered()
        {
            this._viewType = ViewType.Networks;

            // The view type is forced to Networks, so the view switcher must re-query can-execute
            // to disable its Networks entry.
            this.ItsViewTypeSelectedCommand.RaiseCanExecuteChanged();

            this._selectedBssid = _scanningStateModel.ItsSelectedBssid;
            // The ESSID is taken from the BSSID's parent rather than from the model's selected
            // ESSID, so the two breadcrumb levels stay consistent.
            this._selectedEssid = this._selectedBssid == null ? null : _selectedBssid.ParentEssid;

            // Nulls pass through to the setters and hide the matching items, so a missing BSSID
            // hides both the ESSID and BSSID levels.
            UpdateBreadcrumbs(this._selectedEssid == null ? null : this._selectedEssid.ItsCondensedEssidName, _selectedBssid == null ? null : _selectedBssid.ItsDisplayMac);
        }

        /// <summary>
        /// Handles the scanning client entered.
        /// </summary>
        private void HandleScanningClientEntered()
        {
            // Walks up from the selected client: client to parent BSSID to parent ESSID. A null at
            // any level leaves the levels above it null, and those breadcrumbs are hidden.
            IClientDetails client = null;
            this._viewType = ViewType.Networks;

            this.ItsViewTypeSelectedCommand.RaiseCanExecuteChanged();

            client = _scanningStateModel.ItsSelectedClient;
            this._selectedBssid = client == null ? null : client.ParentBssid;
            this._selectedEssid = this._selectedBssid == null ? null : _selectedBssid.ParentEssid;

            UpdateBreadcrumbs(this._selectedEssid == null ? null : this._selectedEssid.ItsCondensedEssidName, _selectedBssid == null ? null : _selectedBssid.ItsDisplayMac, client == null ? null : client.ItsDisplayMac);
        }

        private void HandleLiveStateChanged(bool isLive)
        {
            // The stack is kept only when the flag was already live and stays live; any change of
            // live status, or staying not live, clears it. For example, true then false clears,
            // while true then true keeps.
            if (!(this.ItsIsLiveFlag && isLive))
            {
                lock (_lockObject)
                {
                    ItsBackNavigationStack.Clear();
                }
            }
            this.ItsIsLiveFlag = isLive;
            // Whatever the new status, navigation returns to Assessment with the back button off
            // and the view switcher on.
            _viewType = ViewType.Assessment;
            ItsBackButtonEnabledFlag = false;
            ItsViewSwitchPopupEnabledFlag = true;
            ItsViewTypeSelectedCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Called both for the initial selection and for later view changes published through
        /// ViewTypeSelectedEvent.
        /// </summary>
        private void HandleViewTypeSelected(ViewTypeSelectedEventArgs args)
        {
            if (args == null) return;
            this._viewType = args.ItsViewType;
            // The initial selection records the view type only, leaving the breadcrumbs,
            // subscriptions and back stack alone.
            if (args.ItsIsInitialSelectionFlag)
            {
                return;
            }

            // A view change ends any per-cycle breadcrumb refresh and, through the default empty
            // texts, hides all drill-down breadcrumbs.
            UnregisterForEvents();
            UpdateBreadcrumbs();
            this.ItsViewTypeSelectedCommand.RaiseCanExecuteChanged();

            lock (_lockObject)
            {
                if (this.ItsBackNavigationStack == null || ItsBackNavigationStack.Count == 0)
                {
                    return;
                }
                // An Idle entry whose view type is not a named ViewType member is removed, so that
                // a scanning snapshot does not remain beneath the new view entry.
                if (ItsBackNavigationStack.Peek().ItsScanningState == ScanningState.Idle)
                {
                    if (!IsOnBreadCrumbRoute(ItsBackNavigationStack.Peek().ItsViewType))
                    {
                        this.ItsBackNavigationStack.Pop();
                        HandleIdleStateEntered();
                    }
                }

                // Pushes only when the top entry is for a different view, so reselecting the view
                // already on top adds no duplicate.
                if (this.ItsBackNavigationStack.Peek().ItsViewType != args.ItsViewType)
                {
                    ProcessBackStackStateChange(args.ItsViewType);
                }
            }
        }

        /// <summary>
        /// Returns false only when the argument parses to the view already shown. For example,
        /// "Channels" while _viewType is Channels gives false, "Networks" gives true, and
        /// unparsable input gives true.
        /// </summary>
        private bool CanExecuteViewSwitch(object arg)
        {
            ViewType parsedViewType;
            // Enum.TryParse also accepts numeric text, so a number matching a ViewType value is
            // handled like its name.
            if (System.Enum.TryParse(arg.ToSafeString(), out parsedViewType))
            {
                switch (parsedViewType)
                {
                    case ViewType.Assessment:
                        return _viewType != ViewType.Assessment;
                    case ViewType.Channels:
                        return _viewType != ViewType.Channels;
                    case ViewType.Networks:
                        return _viewType != ViewType.Networks;
                    case ViewType.Clients:
                        return _viewType != ViewType.Clients;
                }
            }
            return true;
        }

        /// <summary>
        /// The default empty strings clear every drill-down level; callers pass only the levels
        /// they have.
        /// </summary>
        private void UpdateBreadcrumbs(string firstBreadcrumb = "", string secondBreadcrumb = "", string thirdBreadcrumb = "")
        {
            this.ItsEssidBreadcrumbItemText = firstBreadcrumb;
            this.ItsBssidBreadcrumbItemText = secondBreadcrumb;
            this.ItsClientBreadcrumbItemText = thirdBreadcrumb;

            // Runs after the texts so the top-level flags reflect _viewType as it stands when the
            // breadcrumbs are rebuilt.
            SetBreadCrumbsVisibility();
        }

        private void SetBreadCrumbsVisibility()
        {
            this.ItsAssessmentBreadcrumbVisibility = this._viewType == ViewType.Assessment;
            this.ItsNetworksBreadcrumbVisibility = this._viewType == ViewType.Networks;
            this.ItsChannelsBreadcrumbVisibility = this._viewType == ViewType.Channels;
            this.ItsClientsBreadcrumbVisibility = this._viewType == ViewType.Clients;
        }

        /// <summary>
        /// Handles view switcher selections by parsing the argument as a ViewType name.
        /// </summary>
        private void HandleMenuButtonSelected(object selectedObject)
        {
            ViewType parsedViewType;
            var enumParseSucceeded = System.Enum.TryParse(selectedObject.ToSafeString(), out parsedViewType);
            if (enumParseSucceeded)
            {
                NavigateToView(parsedViewType);
            }
            // The popup is closed even when the argument fails to parse.
            this.ItsViewSwitcherPopupOpenFlag = false;
        }

        private void HandleBreadcrumbItemSelected(object selectedObject)
        {
            // Parsed as a ScanningState: each breadcrumb item names the scanning level it returns
            // to.
            ScanningState parsedViewType;
            var enumParseSucceeded = System.Enum.TryParse(selectedObject.ToSafeString(), out parsedViewType);

            if (!enumParseSucceeded)
            {
                return;
            }

            // Each branch publishes a request using the selection saved when that level was last
            // entered; none of them touches the back stack or the breadcrumbs here.
            switch (parsedViewType)
            {
                case ScanningState.Idle:
                    _eventAggregator.GetEvent<StateChangeRequestScanAllNetworksEvent>().Publish(EventArgs.Empty);
                    break;
                case ScanningState.ScanningNetwork:
                    _eventAggregator.GetEvent<StateChangeRequestScanNetworkEvent>().Publish(_selectedEssid);
                    break;

                case ScanningState.ScanningBssid:
                    _eventAggregator.GetEvent<StateChangeRequestScanBssidEvent>().Publish(_selectedBssid);
                    break;
                // ScanningClient and any other value are ignored, so the client level is never a
                // click target.
                default:
                    return;
            }
        }



        /// <summary>
        /// Goes back one step: the top entry is the current location and the entry beneath it is
        /// the destination.
        /// </summary>
        private void ItsBackNavigationButtonCommandHandler()
        {
            lock (_lockObject)
            {

                // With one entry or fewer there is nowhere to go back to; the bottom entry is
                // never popped here.
                if (this.ItsBackNavigationStack.Count <= 1)
                { return; }
                ItsBackNavigationStack.Pop();

                // Peek after the pop is safe because the count was at least two.
                NavigationState state = this.ItsBackNavigationStack.Peek();
                var viewType = state.ItsViewType;

                // An entry holding a named ViewType is restored by a view change; any other entry
                // is restored by requesting its saved scanning state and selection.
                bool viewTypeRoutable = IsOnBreadCrumbRoute(viewType);
                if (viewTypeRoutable)
                {
                    NavigateToView(viewType);
                }
                else
                {
                    // Unlike the breadcrumb handler, this also restores the client level, using
                    // the client saved in the entry.
                    var scaningState = state.ItsScanningState;
                    switch (scaningState)
                    {
                        case ScanningState.Idle:
                            _eventAggregator.GetEvent<StateChangeRequestScanAllNetworksEvent>().Publish(EventArgs.Empty);
                            break;
                        case ScanningState.ScanningNetwork:
                            _eventAggregator.GetEvent<StateChangeRequestScanNetworkEvent>()
                                .Publish(state.ItsSelectedEssid);
                            break;
                        case ScanningState.ScanningBssid:
                            _eventAggregator.GetEvent<StateChangeRequestScanBssidEvent>().Publish(state.ItsSelectedBssid);
                            break;
                        case ScanningState.ScanningClient:
                            _eventAggregator.GetEvent<StateChangeRequestScanClientEvent>().Publish(state.ItsSelectedClient);
                            break;
                    }

                    // The restored entry is removed too, so the stack no longer holds it; an entry
                    // for the resulting state is added again only if a ScanningStateChangedEvent
                    // arrives and HandleScanningStateChanged pushes it.
                    this.ItsBackNavigationStack.Pop();

                    // Scanning-state entries belong to the networks drill-down, so the current
                    // view is set to Networks before can-execute is re-queried.
                    _viewType = ViewType.Networks;
                }
                // Recomputes the back button from the new stack size. For example, going back from
                // two entries leaves one and disables it.
                HandleIdleStateEntered();
                this.ItsViewTypeSelectedCommand.RaiseCanExecuteChanged();
            }
        }

        private void RegisterForScanCompletedEvents()
        {
            // Entering the BSSID or client state repeatedly must not stack duplicate handlers, so
            // a new subscription is made only when none is held.
            if (_scanCycleCompletedSubscriptionToken == null)
            {
                _scanCycleCompletedSubscriptionToken = _eventAggregator.GetEvent<ScanCycleCompletedEvent>().Subscribe(HandleScanCycleCompletedEvent, true);
            }
        }

        /// <summary>
        /// Keeps the breadcrumbs in step with the model after each scan cycle while a BSSID or
        /// client is being scanned.
        /// </summary>
        private void HandleScanCycleCompletedEvent(ScanCycleCompletedEventArgs args)
        {
            // Skipped unless the networks breadcrumb is visible, which after
            // SetBreadCrumbsVisibility means the current view is Networks.
            if (!ItsNetworksBreadcrumbVisibility)
            {
                return;
            }

            // Re-reads the model's selection and rebuilds the breadcrumbs, picking up changes in
            // the shown names or MAC addresses; the model is in only one of the two states, so at
            // most one branch runs.
            if (_scanningStateModel.ItsScanningState == ScanningState.ScanningBssid)
            {
                this.HandleScanningBssidEntered();
            }

            if (_scanningStateModel.ItsScanningState == ScanningState.ScanningClient)
            {
                this.HandleScanningClientEntered();
            }
        }

        private void UnregisterForEvents()
        {
            var subscriptionToken = _scanCycleCompletedSubscriptionToken;
            if (subscriptionToken != null)
            {
                _eventAggregator.GetEvent<ScanCycleCompletedEvent>().Unsubscribe(_scanCycleCompletedSubscriptionToken);
            }

            // The token is reset in every case so the next RegisterForScanCompletedEvents
            // subscribes again.
            _scanCycleCompletedSubscriptionToken = null;
        }

        /// <summary>
        /// Handles the idle state entered.
        /// </summary>
        private void HandleIdleStateEntered()
        {
            // The back button is enabled exactly when the stack holds more than one entry, which
            // matches the guard in the back command.
            lock (_lockObject)
            {
                if (this.ItsBackNavigationStack.Count > 1)
                {
                    ItsBackButtonEnabledFlag = true;
                }
                else
                {
                    ItsBackButtonEnabledFlag = false;
                }
            }
        }

        /// <summary>
        /// Navigates to the view specified.
        /// </summary>
        /// <param name="viewType">Type of the view.</param>
        private void NavigateToView(ViewType viewType)
        {
            // A view change outside Idle first asks for a return to scanning all networks, so that
            // request is published before the view change request.
            if (_scanningStateModel.ItsScanningState != ScanningState.Idle)
            {
                _eventAggregator.GetEvent<StateChangeRequestScanAllNetworksEvent>().Publish(EventArgs.Empty);
            }
            _eventAggregator.GetEvent<RequestViewTypeChangeEvent>().Publish(viewType);
        }

        /// <summary>
        /// Pushes one entry for the current location. A named ViewType records a view entry;
        /// otherwise a non-empty stack gets a snapshot of the model's scanning state and
        /// selections, and an empty stack gets an Assessment entry as its base.
        /// </summary>
        private void ProcessBackStackStateChange(ViewType viewType = default(ViewType))
        {
            lock (_lockObject)
            {
                if (IsOnBreadCrumbRoute(viewType))
                {
                    this.ItsBackNavigationStack.Push(new NavigationState
                    {
                        ItsViewType = viewType
                    });
                }
                else if (this.ItsBackNavigationStack.Count > 0)
                {
                    this.ItsBackNavigationStack.Push(new NavigationState
                    {
                        ItsScanningState = _scanningStateModel.ItsScanningState,
                        ItsSelectedEssid = _scanningStateModel.ItsSelectedEssid,
                        ItsSelectedBssid = _scanningStateModel.ItsSelectedBssid,
                        ItsSelectedClient = _scanningStateModel.ItsSelectedClient
                    });
                }
                else
                {
                    // Seeds the stack with Assessment so that the first scanning snapshot always
                    // has an entry beneath it to go back to.
                    ItsBackNavigationStack.Push(new NavigationState()
                    {
                        ItsViewType = ViewType.Assessment
                    });
                }
                // Every push re-evaluates the back button, so it turns on once a second entry
                // exists.
                HandleIdleStateEntered();
            }
        }

        #endregion
        private void UpdateObservationCount(int observationCount)
        {
            ItsObservationCount = observationCount;
        }

        private bool IsOnBreadCrumbRoute(ViewType viewType)
        {
            // True for any value that is a named member of ViewType and false for any other
            // integer cast to the enum; this separates view entries from scanning-state snapshots
            // on the back stack.
            return System.Enum.GetValues(typeof(ViewType)).Cast<ViewType>().Contains(viewType);
        }
        #endregion
    }
}
