/*
 * Keeps the list of time graphs on screen and the dropdown items that toggle them, and stores each
 * view's graph selection in app settings under a key chosen by _lastViewState. Scanning-state and
 * view-type events follow one fixed order: save the selection under the current key, switch
 * _lastViewState, then clear and rebuild both collections from the saved list and the view's
 * defaults. Changes to the sweep device add or remove the spectrum graph in two of the view
 * states. Central timer ticks recompute a scaling factor, which is shared through
 * ScanningStateModel. User actions (toggle, close, move) change the displayed collection and save
 * it at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Windows.Enums;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Models;
using RalnoVan.Local.WiSpy.Services;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Models;
using System.Linq;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// Exported through MEF so one composed instance can be imported by the view. The two
    /// observable collections are the state the view binds to, and every public handler keeps them
    /// and the stored settings in step.
    /// </summary>
    [Export]
    public class AllTimeGraphsViewModel : NotificationObject, IDisposable
    {
        #region Private Properties

        private readonly IEventAggregator _eventAggregator;

        private readonly ITimeGraphDataService _timeGraphDataService;

        private readonly ITimeGraphDesignProvider _timeGraphDesignProvider;

        private readonly IAppSettingsAccessor _settingsAccessor;

        /// <summary>
        /// Passed unchanged into every TimeGraphViewModel created here.
        /// </summary>
        private readonly ITimeframeSynchronizer _itsTimeframeSynchronizer;

        private readonly ICaptureNavigationWindowService _captureNavigationWindowService;

        /// <summary>
        /// Shared with every graph: IsScanning decides whether the client count dropdown item
        /// appears, and TimeGraphScalingFactor is written on each timer tick.
        /// </summary>
        private readonly ScanningStateModel _scanningStateModel;

        private ObservableCollection<TimeGraphViewModel> _itsTimeGraphsCollection;

        private ObservableCollection<TimeGraphDropdownItem> _itsTimeGraphDropdownCollecton;

        private TimeGraphDropdownItem _itsTimeGraphDropdownSelectedItem;

        /// <summary>
        /// Selects both the settings key used to read and write the selection and the default graph
        /// list from GetDefaultTimeGraphs. Saving always happens before this field changes, so each
        /// view's choice goes to its own key.
        /// </summary>
        private TonicViewState _lastViewState;

        /// <summary>
        /// Mirrors HasActiveSweepDevice. It decides whether LoadLastViewState shows or removes the
        /// spectrum graph.
        /// </summary>
        private bool _isScanActive;

        private int _itsScalingFactor;

        /// <summary>
        /// Built once in SetupTimeGraphs and reused every time the client count graph is shown,
        /// while every other graph type gets a new instance.
        /// </summary>
        private TimeGraphViewModel _itsClientsCountTimeGraph;

        private readonly ActiveSweepDeviceStateSynchronizer _activeSweepDeviceStateSynchronizer;

        #endregion Private Properties

        #region Public Properties

        public TimeGraphDropdownItem ItsTimeGraphDropdownSelectedItem
        {
            get => _itsTimeGraphDropdownSelectedItem;
            // Only stores the value; no change notification is raised, unlike ItsScalingFactor.
            set
            {
                if (_itsTimeGraphDropdownSelectedItem == value)
                {
                    return;
                }

                _itsTimeGraphDropdownSelectedItem = value;
            }
        }

        public int ItsScalingFactor
        {
            get => _itsScalingFactor;
            // The equality check means PropertyChanged fires only when the factor really changes,
            // not on every timer tick.
            set
            {
                if (_itsScalingFactor == value)
                {
                    return;
                }

                _itsScalingFactor = value;
                RaisePropertyChanged(() => ItsScalingFactor);
            }
        }

        public ObservableCollection<TimeGraphViewModel> ItsTimeGraphsCollection { get => _itsTimeGraphsCollection;
            set => _itsTimeGraphsCollection = value;
        }
        public ObservableCollection<TimeGraphDropdownItem> ItsTimeGraphDropdownCollecton { get => _itsTimeGraphDropdownCollecton;
            set => _itsTimeGraphDropdownCollecton = value;
        }

        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// MEF supplies all dependencies. The collections are built before subscribing because
        /// every event handler reads them.
        /// </summary>
        [ImportingConstructor]
        public AllTimeGraphsViewModel(IEventAggregator eventAggregator, ITimeGraphDataService timeGraphDataService,
            ITimeGraphDesignProvider timeGraphDesignProvider, IAppSettingsAccessor appSettingsAccessor, ITimeframeSynchronizer timeframeSynchronizer,
            ActiveSweepDeviceStateSynchronizer activeSweepDeviceStateSynchronizer, ScanningStateModel scanningStateModel, ICaptureNavigationWindowService captureNavigationWindowService)
        {
            _eventAggregator = eventAggregator;
            _timeGraphDataService = timeGraphDataService;
            _timeGraphDesignProvider = timeGraphDesignProvider;
            _settingsAccessor = appSettingsAccessor;
            _itsTimeframeSynchronizer = timeframeSynchronizer;
            _captureNavigationWindowService = captureNavigationWindowService;
            _scanningStateModel = scanningStateModel;
            _activeSweepDeviceStateSynchronizer = activeSweepDeviceStateSynchronizer;
            SetupTimeGraphs();
            SubscribeToEvents();
        }

        #endregion Constructors

        #region Private Methods

        /// <summary>
        /// Creates empty collections. Nothing is shown until the first scanning-state or view-type
        /// event triggers UpdateDropDownMenu.
        /// </summary>
        private void SetupTimeGraphs()
        {
            ItsTimeGraphsCollection = new ObservableCollection<TimeGraphViewModel>();
            _itsClientsCountTimeGraph = new TimeGraphViewModel(_eventAggregator, _timeGraphDataService, _timeGraphDesignProvider, TimeGraphsType.ClientCountTimeGraph, _itsTimeframeSynchronizer, _scanningStateModel, _captureNavigationWindowService);
            ItsTimeGraphDropdownCollecton = new ObservableCollection<TimeGraphDropdownItem>();
        }

        /// <summary>
        /// The three aggregator events rebuild or rescale. The sweep synchronizer's PropertyChanged
        /// reacts to any property name, not just HasActiveSweepDevice.
        /// </summary>
        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(ScanningStateChanged);
            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(ViewTypeSelected);
            _eventAggregator.GetEvent<CentralTimerElapsedEvent>().Subscribe(CentralTimerElapsed);
            _activeSweepDeviceStateSynchronizer.PropertyChanged += ActiveSweepDeviceStatePropertyChanged;
        }

        /// <summary>
        /// Dispatcher.Invoke runs LoadLastViewState synchronously on the application's dispatcher
        /// thread, so the bound collections are changed there whichever thread raised the event.
        /// </summary>
        private void ActiveSweepDeviceStatePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            _isScanActive = _activeSweepDeviceStateSynchronizer.HasActiveSweepDevice;

            Application.Current.Dispatcher.Invoke(LoadLastViewState);
        }

        /// <summary>
        /// Null arguments and client-view selections are ignored, so neither the current selection
        /// nor _lastViewState is touched for them. A ViewType without a case here leaves
        /// _lastViewState unchanged but the menus are still rebuilt.
        /// </summary>
        private void ViewTypeSelected(ViewTypeSelectedEventArgs selectedEventArgs)
        {
            if (selectedEventArgs == null)
            {
                return;
            }

            if (selectedEventArgs.IsClientView)
            {
                return;
            }
            // Must run before _lastViewState is reassigned, so the outgoing view's graphs are
            // saved under the outgoing view's key.
            SaveLastViewStateTimeGraphs();
            switch (selectedEventArgs.ViewType)
            {
                case ViewType.AssessmentView:
                    _lastViewState = TonicViewState.AssessmentView;
                    break;
                case ViewType.NetworkView:
                    _lastViewState = TonicViewState.NetworkView;
                    break;
                case ViewType.ChannelView:
                    _lastViewState = TonicViewState.ChannelView;
                    break;
                case ViewType.ClientView:
                    _lastViewState = TonicViewState.ClientView;
                    break;
            }
            UpdateDropDownMenu();
        }

        /// <summary>
        /// The tick value is unused; each tick only recomputes the scaling factor.
        /// </summary>
        private void CentralTimerElapsed(long obj)
        {
            UpdateTimeGraphsScalingFactor();
        }

        /// <summary>
        /// Only BssidView and ClientDeviceView get spectrum handling; every other state returns at
        /// once. It expects the collections to be freshly rebuilt, which is why
        /// ScanningStateChanged calls it after UpdateDropDownMenu.
        /// </summary>
        private void LoadLastViewState()
        {
            if (_lastViewState != TonicViewState.BssidView && _lastViewState != TonicViewState.ClientDeviceView)
            {
                return;
            }

            var spectrumTimeGraph = ItsTimeGraphsCollection.FirstOrDefault(a => a.ItsTimeGraphType == TimeGraphsType.SpectrumTimeGraph);
            var spectrumDropdownItem = ItsTimeGraphDropdownCollecton.FirstOrDefault(a => a.ItsGraphType == TimeGraphsType.SpectrumTimeGraph);

            // With no active sweep device, the spectrum graph is taken off screen and its dropdown
            // item is greyed out and unchecked. The save that follows records the spectrum graph
            // as hidden for this view.
            if (!_isScanActive)
            {
                if (spectrumTimeGraph != null)
                {
                    ItsTimeGraphsCollection.Remove(spectrumTimeGraph);
                }
                if (spectrumDropdownItem != null)
                {
                    spectrumDropdownItem.ItsIsEnabled = false;
                    spectrumDropdownItem.ItsIsSelected = false;
                }
                SaveLastViewStateTimeGraphs();
                return;
            }

            // Null-conditional because GetSavedTimeGraphStateList returns null when nothing is
            // stored. No stored state counts as "show it", the same as a stored selected state.
            var savedSpectrumState = GetSavedTimeGraphStateList()?.FirstOrDefault(a => a.ItsTimeGraphsType == TimeGraphsType.SpectrumTimeGraph);
            if (spectrumTimeGraph == null && (savedSpectrumState == null || savedSpectrumState.ItsIsSelected))
            {
                // Inserted at index 0 so the spectrum graph appears at the top rather than after
                // the graphs already shown.
                ItsTimeGraphsCollection.Insert(0, new TimeGraphViewModel(_eventAggregator, _timeGraphDataService, _timeGraphDesignProvider, TimeGraphsType.SpectrumTimeGraph, _itsTimeframeSynchronizer, _scanningStateModel, _captureNavigationWindowService));
            }
            if (spectrumDropdownItem != null)
            {
                spectrumDropdownItem.ItsIsEnabled = true;
                // The item is enabled whenever a device is active, but it is only checked back if
                // the user had not saved it as hidden.
                if (savedSpectrumState == null || savedSpectrumState.ItsIsSelected)
                {
                    spectrumDropdownItem.ItsIsSelected = true;
                }
            }
            SaveLastViewStateTimeGraphs();
        }

        /// <summary>
        /// The order matters: save under the old key, map the scanning state to a view state,
        /// rebuild the menus, then apply the spectrum rules. For example, Paused maps to BssidView,
        /// so the BSSID list is loaded and LoadLastViewState then acts on the spectrum graph.
        /// </summary>
        private void ScanningStateChanged(ScanningState scanningState)
        {
            SaveLastViewStateTimeGraphs();
            switch (scanningState)
            {
                case ScanningState.NotRunning:
                    _lastViewState = TonicViewState.NetworkView;
                    break;
                case ScanningState.Running:
                    _lastViewState = TonicViewState.EssidView;
                    break;
                case ScanningState.Paused:
                    _lastViewState = TonicViewState.BssidView;
                    break;
                case ScanningState.Stopping:
                    _lastViewState = TonicViewState.ClientDeviceView;
                    break;
            }
            UpdateDropDownMenu();
            LoadLastViewState();
        }

        /// <summary>
        /// Clears the displayed graphs first, and LoadTimeGraphDropdowns clears the items, so both
        /// collections are rebuilt from the same computed list and cannot drift apart.
        /// </summary>
        private void UpdateDropDownMenu()
        {

            ItsTimeGraphsCollection.Clear();

            List<TimeGraphsType> lastSavedTimeGraphList = GetLastSavedTimeGraphList();
            LoadTimeGraphDropdowns(lastSavedTimeGraphList);
            LoadTimeGraphs(lastSavedTimeGraphList);
        }

        /// <summary>
        /// With nothing saved, returns the view defaults. Otherwise it returns defaults the saved
        /// list has never seen, followed by saved entries that are still defaults and are selected,
        /// in saved order. For example, defaults [A,B,C] and saved [{C,selected},{A,unselected}]
        /// give [B,C]. Saved types that are no longer defaults are dropped.
        /// </summary>
        private List<TimeGraphsType> GetLastSavedTimeGraphList()
        {
            List<TimeGraphStateModel> timeGraphStateModelList = GetSavedTimeGraphStateList();
            List<TimeGraphsType> defaultTimeGraphList = _lastViewState.GetDefaultTimeGraphs();
            if (timeGraphStateModelList == null)
            {
                return defaultTimeGraphList;
            }

            var savedTimeGraphList = timeGraphStateModelList.Select(a => a.ItsTimeGraphsType).ToList();
            var lastSavedTimeGraphList = new List<TimeGraphsType>();
            foreach (var timeGraph in defaultTimeGraphList)
            {
                // A default missing from the saved list has never been hidden by the user, so it
                // is shown.
                if (!savedTimeGraphList.Contains(timeGraph))
                {
                    lastSavedTimeGraphList.Add(timeGraph);
                }
            }
            foreach (var timeGraphState in timeGraphStateModelList)
            {
                if (defaultTimeGraphList.Contains(timeGraphState.ItsTimeGraphsType) && timeGraphState.ItsIsSelected)
                {
                    lastSavedTimeGraphList.Add(timeGraphState.ItsTimeGraphsType);
                }
            }
            return lastSavedTimeGraphList;
        }

        /// <summary>
        /// Reads must use the same keys as SaveLastViewStateTimeGraphs(). A view state with no case
        /// here yields null, which callers treat as "use defaults".
        /// </summary>
        private List<TimeGraphStateModel> GetSavedTimeGraphStateList()
        {
            List<TimeGraphStateModel> timeGraphStateModelList = null;
            switch (_lastViewState)
            {
                case TonicViewState.AssessmentView:
                    timeGraphStateModelList = _settingsAccessor.ReadDefaultSetting<List<TimeGraphStateModel>>("assessmentViewTimeGraphList");
                    break;
                case TonicViewState.ChannelView:
                    timeGraphStateModelList = _settingsAccessor.ReadDefaultSetting<List<TimeGraphStateModel>>("allChannelViewTimeGraphList");
                    break;
                case TonicViewState.ClientView:
                    timeGraphStateModelList = _settingsAccessor.ReadDefaultSetting<List<TimeGraphStateModel>>("allClientViewTimeGraphList");
                    break;
                case TonicViewState.NetworkView:
                    timeGraphStateModelList = _settingsAccessor.ReadDefaultSetting<List<TimeGraphStateModel>>("allNetworkViewTimeGraphList");
                    break;
                case TonicViewState.EssidView:
                    timeGraphStateModelList = _settingsAccessor.ReadDefaultSetting<List<TimeGraphStateModel>>("essidViewTimeGraphList");
                    break;
                case TonicViewState.BssidView:
                    timeGraphStateModelList = _settingsAccessor.ReadDefaultSetting<List<TimeGraphStateModel>>("bssidViewTimeGraphList");
                    break;
                case TonicViewState.ClientDeviceView:
                    timeGraphStateModelList = _settingsAccessor.ReadDefaultSetting<List<TimeGraphStateModel>>("clientViewTimeGraphList");
                    break;
            }
            return timeGraphStateModelList;
        }

        /// <summary>
        /// Graphs are appended in list order, and that order becomes the on-screen order. Types
        /// with no dropdown item in the current view are still created if listed.
        /// </summary>
        private void LoadTimeGraphs(List<TimeGraphsType> timeGraphList)
        {
            foreach (var timeGraph in timeGraphList)
            {
                if (timeGraph == TimeGraphsType.ClientCountTimeGraph)
                {
                    ItsTimeGraphsCollection.Add(_itsClientsCountTimeGraph);
                }
                else
                {
                    ItsTimeGraphsCollection.Add(new TimeGraphViewModel(_eventAggregator, _timeGraphDataService, _timeGraphDesignProvider, timeGraph, _itsTimeframeSynchronizer, _scanningStateModel, _captureNavigationWindowService));
                }
            }
        }

        /// <summary>
        /// The client count item always comes first, and only while scanning. The per-view list
        /// follows; ChannelView and ClientView have no case, so they get at most the client count
        /// item.
        /// </summary>
        private void LoadTimeGraphDropdowns(List<TimeGraphsType> timeGraphList)
        {
            ItsTimeGraphDropdownCollecton.Clear();
            LoadClientCountTimeGraphDropdown(timeGraphList);
            switch (_lastViewState)
            {
                case TonicViewState.AssessmentView:
                case TonicViewState.NetworkView:
                case TonicViewState.EssidView:
                    LoadTimeGraphDropdownsForNetworkView(timeGraphList);
                    break;
                case TonicViewState.BssidView:
                    LoadTimeGraphDropdownsForBssidView(timeGraphList);
                    break;
                case TonicViewState.ClientDeviceView:
                    LoadTimeGraphDropdownsForClientView(timeGraphList);
                    break;
            }
        }

        private void LoadClientCountTimeGraphDropdown(List<TimeGraphsType> timeGraphList)
        {
            if (_scanningStateModel.IsScanning)
            {
                AddTimeGraphDropdownItem(TimeGraphsType.ClientCountTimeGraph, timeGraphList);
            }
        }

        private void LoadTimeGraphDropdownsForNetworkView(List<TimeGraphsType> timeGraphList)
        {
            AddTimeGraphDropdownItem(TimeGraphsType.NetworkCountTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.AirtimeTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.NetworkAirtimeTimeGraph, timeGraphList);
        }

        private void LoadTimeGraphDropdownsForBssidView(List<TimeGraphsType> timeGraphList)
        {
            AddTimeGraphDropdownItem(TimeGraphsType.BssidClientCountTimeGraph, timeGraphList);
            AddTimeGraphDropdownSeparator();
            AddTimeGraphDropdownItem(TimeGraphsType.SignalTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.TransmitRateTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.ReceiveRateTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.RetryRateTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.SpectrumTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.ChannelUtilizationTimeGraph, timeGraphList);
        }

        private void LoadTimeGraphDropdownsForClientView(List<TimeGraphsType> timeGraphList)
        {
            AddTimeGraphDropdownItem(TimeGraphsType.ClientAirtimeTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.ClientSignalTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.NetworkCountTimeGraph, timeGraphList);
            AddTimeGraphDropdownSeparator();
            AddTimeGraphDropdownItem(TimeGraphsType.SignalTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.TransmitRateTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.ReceiveRateTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.RetryRateTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.SpectrumTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.ChannelUtilizationTimeGraph, timeGraphList);
            AddTimeGraphDropdownItem(TimeGraphsType.ClientDataRateTimeGraph, timeGraphList);
        }

        private void AddTimeGraphDropdownItem(TimeGraphsType timeGraph, List<TimeGraphsType> timeGraphList)
        {
            var timeGraphDropdownItem = new TimeGraphDropdownItem(timeGraph);
            // An item is checked when its type is in the computed list. A null list checks every
            // item.
            timeGraphDropdownItem.ItsIsSelected = timeGraphList?.Contains(timeGraph) ?? true;
            ItsTimeGraphDropdownCollecton.Add(timeGraphDropdownItem);
        }

        private void AddTimeGraphDropdownSeparator()
        {
            // A None-typed entry flagged as a separator. It never matches a graph type that is
            // looked up, so it only divides the menu.
            var separatorItem = new TimeGraphDropdownItem(TimeGraphsType.None);
            separatorItem.ItsSeparatorFlag = true;
            ItsTimeGraphDropdownCollecton.Add(separatorItem);
        }
        #endregion Private Methods

        #region Public Methods

        /// <summary>
        /// Reads ItsIsSelected as the state the user wants. A newly checked graph is appended at
        /// the bottom unless that type is already shown; an unchecked one is removed if present.
        /// Either change is saved at once.
        /// </summary>
        public void ItsDropdownItemClicked(TimeGraphDropdownItem timeGraphDropdownItem)
        {
            var graphType = timeGraphDropdownItem.ItsGraphType;
            if (timeGraphDropdownItem.ItsIsSelected)
            {
                // ToList takes a snapshot so the lookup does not run over the live observable
                // collection.
                if (ItsTimeGraphsCollection.ToList().Any(a => a.ItsTimeGraphType == graphType))
                {
                    return;
                }

                if (graphType == TimeGraphsType.ClientCountTimeGraph)
                {
                    ItsTimeGraphsCollection.Add(_itsClientsCountTimeGraph);
                }
                else
                {
                    ItsTimeGraphsCollection.Add(new TimeGraphViewModel(_eventAggregator, _timeGraphDataService, _timeGraphDesignProvider, graphType, _itsTimeframeSynchronizer, _scanningStateModel, _captureNavigationWindowService));
                }
                SaveLastViewStateTimeGraphs();
            }
            else
            {
                var itsTimeGraphViewModel = ItsTimeGraphsCollection.ToList().Find(a => a.ItsTimeGraphType == graphType);
                if (itsTimeGraphViewModel == null)
                {
                    return;
                }
                ItsTimeGraphsCollection.Remove(itsTimeGraphViewModel);
                SaveLastViewStateTimeGraphs();
            }
        }

        /// <summary>
        /// Also unchecks the matching dropdown item, so closing a graph from its own header and
        /// unchecking it in the menu leave the same state.
        /// </summary>
        public void ItsTimeGraphCloseButtonClicked(TimeGraphsType timeGraph)
        {
            var itsTimeGraphViewModel = ItsTimeGraphsCollection.ToList().Find(a => a.ItsTimeGraphType == timeGraph);
            if (itsTimeGraphViewModel == null)
            {
                return;
            }
            ItsTimeGraphsCollection.Remove(itsTimeGraphViewModel);
            var itsTimeGraphDropdownItem = ItsTimeGraphDropdownCollecton.FirstOrDefault(a => a.ItsGraphType == timeGraph);
            if (itsTimeGraphDropdownItem != null)
            {
                itsTimeGraphDropdownItem.ItsIsSelected = false;
            }
            SaveLastViewStateTimeGraphs();
        }

        /// <summary>
        /// The top graph cannot move up. Otherwise it swaps with the graph above by passing the
        /// index above to MoveTimeGraph.
        /// </summary>
        public void ItsTimeGraphMoveUpButtonClicked(TimeGraphsType timeGraph)
        {
            var itsTimeGraphViewModel = ItsTimeGraphsCollection.ToList().Find(a => a.ItsTimeGraphType == timeGraph);
            if (itsTimeGraphViewModel == null)
            {
                return;
            }
            var itsTimeGraphViewModelIndex = ItsTimeGraphsCollection.IndexOf(itsTimeGraphViewModel);
            if (itsTimeGraphViewModelIndex == 0)
            {
                return;
            }
            MoveTimeGraph(itsTimeGraphViewModelIndex - 1);
        }

        /// <summary>
        /// The last graph cannot move down. Its own index is passed, so it swaps with the graph
        /// below.
        /// </summary>
        public void ItsTimeGraphMoveDownButtonClicked(TimeGraphsType timeGraph)
        {
            var itsTimeGraphViewModel = ItsTimeGraphsCollection.ToList().Find(a => a.ItsTimeGraphType == timeGraph);
            if (itsTimeGraphViewModel == null)
            {
                return;
            }
            var itsTimeGraphViewModelIndex = ItsTimeGraphsCollection.IndexOf(itsTimeGraphViewModel);
            if (itsTimeGraphViewModelIndex == ItsTimeGraphsCollection.Count - 1)
            {
                return;
            }
            MoveTimeGraph(itsTimeGraphViewModelIndex);
        }

        /// <summary>
        /// Swaps the graphs at index i and i+1; callers guarantee i+1 is in range. For [A,B,C] with
        /// i=0: both RemoveAt(0) calls leave [C], inserting A at 0 gives [A,C], and inserting B at
        /// 0 gives [B,A,C].
        /// </summary>
        private void MoveTimeGraph(int indexOfTimeGraphToMove)
        {
            var itsTimeGraphViewModelAbove = ItsTimeGraphsCollection.ElementAt(indexOfTimeGraphToMove);
            var itsTimeGraphViewModelBelow = ItsTimeGraphsCollection.ElementAt(indexOfTimeGraphToMove + 1);
            ItsTimeGraphsCollection.RemoveAt(indexOfTimeGraphToMove);
            ItsTimeGraphsCollection.RemoveAt(indexOfTimeGraphToMove);
            ItsTimeGraphsCollection.Insert(indexOfTimeGraphToMove, itsTimeGraphViewModelAbove);
            ItsTimeGraphsCollection.Insert(indexOfTimeGraphToMove, itsTimeGraphViewModelBelow);
            SaveLastViewStateTimeGraphs();
        }

        private void UpdateTimeGraphsScalingFactor()
        {
            // Despite the variable's name, this is the initial time; the span is latest minus
            // initial, measured in minutes.
            var timeGraphMaxTime = _timeGraphDataService.GetTimeGraphsDataInitialTime();
            var timeGraphTimeSpan = _timeGraphDataService.GetTimeGraphsDataLatestTime() - timeGraphMaxTime;
            var timeGraphMaxTimeMinutes = timeGraphTimeSpan.TotalMinutes;


            // Thresholds are checked from the top down, each with a strict greater-than. For
            // example, 25 minutes passes the >19 test and sets 3, exactly 29 minutes sets 3, and 9
            // minutes or less (including a zero or negative span) sets 1.
            if (timeGraphMaxTimeMinutes > 29)
            {
                _scanningStateModel.TimeGraphScalingFactor = 6;
            }
            else if (timeGraphMaxTimeMinutes > 19)
            {
                _scanningStateModel.TimeGraphScalingFactor = 3;
            }
            else if (timeGraphMaxTimeMinutes > 9)
            {
                _scanningStateModel.TimeGraphScalingFactor = 2;
            }
            else
            {
                _scanningStateModel.TimeGraphScalingFactor = 1;
            }
            // Copied back from the shared model so the bound property can raise its change
            // notification.
            ItsScalingFactor = _scanningStateModel.TimeGraphScalingFactor;
        }

        #endregion Public Methods

        /// <summary>
        /// Saves the selection of the view that is active at disposal.
        /// </summary>
        public void Dispose()
        {
            SaveLastViewStateTimeGraphs();
        }

        /// <summary>
        /// Displayed graphs are written first, in screen order, as selected. Defaults not on screen
        /// follow as unselected, since displayed ones were already skipped. For example, displayed
        /// [B,X] and defaults [A,B] store [{B,true},{X,true},{A,false}]. Reloading through
        /// GetLastSavedTimeGraphList then gives [B]: A stays hidden, and X is dropped because it is
        /// not a default.
        /// </summary>
        private void SaveLastViewStateTimeGraphs(string lastViewStateTimeGraphs)
        {
            var timeGraphCollection = new List<TimeGraphStateModel>();
            List<TimeGraphsType> defaultTimeGraphList = _lastViewState.GetDefaultTimeGraphs();
            var newViewState = ItsTimeGraphsCollection.Select(a => a.ItsTimeGraphType).ToList();
            foreach (var timeGraph in newViewState)
            {
                timeGraphCollection.Add(new TimeGraphStateModel { ItsTimeGraphsType = timeGraph, ItsIsSelected = true });
            }
            foreach (var timeGraph in defaultTimeGraphList)
            {
                if (newViewState.Contains(timeGraph))
                {
                    continue;
                }
                timeGraphCollection.Add(new TimeGraphStateModel
                {
                    ItsTimeGraphsType = timeGraph,
                    ItsIsSelected = newViewState.Contains(timeGraph)
                });
            }
            _settingsAccessor.WriteDefaultSetting(lastViewStateTimeGraphs, timeGraphCollection);
        }

        /// <summary>
        /// The default case comes first and returns, so a view state without a key saves nothing.
        /// The keys here must match those read in GetSavedTimeGraphStateList.
        /// </summary>
        private void SaveLastViewStateTimeGraphs()
        {
            switch (_lastViewState)
            {
                default:
                    return;
                case TonicViewState.ClientView:
                    SaveLastViewStateTimeGraphs("allClientViewTimeGraphList");
                    break;
                case TonicViewState.ChannelView:
                    SaveLastViewStateTimeGraphs("allChannelViewTimeGraphList");
                    break;
                case TonicViewState.NetworkView:
                    SaveLastViewStateTimeGraphs("allNetworkViewTimeGraphList");
                    break;
                case TonicViewState.EssidView:
                    SaveLastViewStateTimeGraphs("essidViewTimeGraphList");
                    break;
                case TonicViewState.BssidView:
                    SaveLastViewStateTimeGraphs("bssidViewTimeGraphList");
                    break;
                case TonicViewState.ClientDeviceView:
                    SaveLastViewStateTimeGraphs("clientViewTimeGraphList");
                    break;
                case TonicViewState.AssessmentView:
                    SaveLastViewStateTimeGraphs("assessmentViewTimeGraphList");
                    break;
            }
        }
    }
}
