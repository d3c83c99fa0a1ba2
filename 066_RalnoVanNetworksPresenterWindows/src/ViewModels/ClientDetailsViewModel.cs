/*
 * A view model, exported for composition, presents one selected Wi-Fi client: its alias and model,
 * four roaming and security capability flags, per-frame-type receive statistics, and a text
 * summary for the clipboard. The constructor reads the signal threshold and the paid-features
 * flag, builds the commands, and subscribes to application events. A client is shown only while
 * scanning is paused. Each scanning-state change drops the current client and its statistics. On a
 * pause it takes the selection from the shared ScanningStateModel and subscribes to scan-cycle and
 * central-timer events that keep the capabilities and statistics current.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.Helpers.Converters;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [System.ComponentModel.Composition.Export]
    public class ClientDetailsViewModel : NotificationObject, IDisposable, IPartImportsSatisfiedNotification
    {
        #region Fields
        /// <summary>
        /// Set once in the constructor; used for the install check and by both LaunchEyePa
        /// overloads.
        /// </summary>
        private ILaunchEyePaService _launchEyePaService;
        /// <summary>
        /// Shared selection and scanning state, read when scanning pauses and when the Wi-Fi
        /// collections change.
        /// </summary>
        private readonly ScanningStateModel _scanningStateModel;
        private readonly IWiFiCollectionsService _wiFiCollections;
        private readonly IEventAggregator _eventAggregator;
        private int _signalThreshold;
        private bool _showPaidFeaturesFlag;
        private bool _canLaunchEyePaFlag;
        private string _title;
        private string _parentSsid = string.Empty;
        private IClientDetails _clientDetails;
        /// <summary>
        /// Non-null only after a pause has subscribed to scan-cycle events; StopClientUpdateTimer
        /// unsubscribes with it and resets it to null.
        /// </summary>
        private SubscriptionToken _scanCycleCompletedSubscriptionToken;
        /// <summary>
        /// Token for the central-timer subscription made on a pause; StopClientUpdateTimer uses it
        /// to unsubscribe.
        /// </summary>
        private SubscriptionToken _centralTimerElapsedSubscriptionToken;
        /// <summary>
        /// Working copy of the model text while the model is being edited; it reaches the client
        /// only through ItsUpdateModelCommand.
        /// </summary>
        private string _editableModel;
        private bool _editModelFlag;
        private bool _editAliasFlag;
        /// <summary>
        /// Working copy of the alias text while the alias is being edited; it reaches the client
        /// only through ItsUpdateAliasCommand.
        /// </summary>
        private string _editableAlias;
        private bool _showActionsTableFlag;
        private bool _bssTransitionCapability;
        private bool _neighborReportCapability;
        private bool _fastRoamingCapability;
        private bool _protectedManagementFramesCapability;
        /// <summary>
        /// Created once in CommandInitialization and then only cleared or added to, so bindings
        /// keep the same instance.
        /// </summary>
        private ObservableCollection<FrameTypeStatsViewModel> _frameTypeStatsCollection;
        #endregion //Fields

        #region Properties
        /// <summary>
        /// Unlike the equality-checked setters below, this setter raises a change notification even
        /// when the value is unchanged.
        /// </summary>
        public string ItsTitle
        {
            get { return _title; }
            set
            {
                _title = value;
                RaisePropertyChanged(() => ItsTitle);
            }
        }

        public string ItsParentSsid
        {
            get { return _parentSsid; }
            set
            {
                _parentSsid = value;
                RaisePropertyChanged(() => ItsParentSsid);
            }
        }

        public int ItsSignalThreshold
        {
            get { return _signalThreshold; }
            set
            {
                _signalThreshold = value;
                RaisePropertyChanged(() => ItsSignalThreshold);
            }
        }

        /// <summary>
        /// Null whenever scanning is not paused or the selection was cleared; every refresh path
        /// checks for null before using it.
        /// </summary>
        public IClientDetails ItsClientDetails
        {
            get { return _clientDetails; }
            private set
            {
                if (value == _clientDetails)
                    return;
                _clientDetails = value;
                RaisePropertyChanged(() => ItsClientDetails);
            }
        }

        public bool ItsEditModelFlag
        {
            get { return _editModelFlag; }
            set
            {
                if (value == _editModelFlag)
                    return;
                _editModelFlag = value;
                RaisePropertyChanged(() => ItsEditModelFlag);
            }
        }

        public string ItsEditableModel
        {
            get { return _editableModel; }
            set
            {
                if (value == _editableModel)
                    return;
                _editableModel = value;
                RaisePropertyChanged(() => ItsEditableModel);
            }
        }

        public bool ItsEditAliasFlag
        {
            get { return _editAliasFlag; }
            set
            {
                if (value == _editAliasFlag)
                    return;
                _editAliasFlag = value;
                RaisePropertyChanged(() => ItsEditAliasFlag);
            }
        }

        public string ItsEditableAlias
        {
            get { return _editableAlias; }
            set
            {
                if (value == _editableAlias)
                    return;
                _editableAlias = value;
                RaisePropertyChanged(() => ItsEditableAlias);
            }
        }

        /// <summary>
        /// Taken from the auth service once at construction; nothing in this class updates it
        /// afterwards.
        /// </summary>
        public bool ItsShowPaidFeaturesFlag
        {
            get { return _showPaidFeaturesFlag; }
            set
            {
                _showPaidFeaturesFlag = value;
                RaisePropertyChanged(() => ItsShowPaidFeaturesFlag);
            }
        }

        public bool ItsCanLaunchEyePaFlag
        {
            get { return _canLaunchEyePaFlag; }
            set
            {
                _canLaunchEyePaFlag = value;
                RaisePropertyChanged(() => ItsCanLaunchEyePaFlag);
            }
        }

        public bool ItsShowActionsTableFlag
        {
            get { return _showActionsTableFlag; }
            set
            {
                if (value == _showActionsTableFlag)
                    return;
                _showActionsTableFlag = value;
                RaisePropertyChanged(() => ItsShowActionsTableFlag);
            }
        }

        public bool ItsBssTransitionCapability
        {
            get { return _bssTransitionCapability; }
            set
            {
                if (value == _bssTransitionCapability)
                    return;
                _bssTransitionCapability = value;
                RaisePropertyChanged(() => ItsBssTransitionCapability);
            }
        }

        public bool ItsNeighborReportCapability
        {
            get { return _neighborReportCapability; }
            set
            {
                if (value == _neighborReportCapability)
                    return;
                _neighborReportCapability = value;
                RaisePropertyChanged(() => ItsNeighborReportCapability);
            }
        }

        public bool ItsFastRoamingCapability
        {
            get { return _fastRoamingCapability; }
            set
            {
                if (value == _fastRoamingCapability)
                    return;
                _fastRoamingCapability = value;
                RaisePropertyChanged(() => ItsFastRoamingCapability);
            }
        }

        public bool ItsProtectedManagementFramesCapability
        {
            get { return _protectedManagementFramesCapability; }
            set
            {
                if (value == _protectedManagementFramesCapability)
                    return;
                _protectedManagementFramesCapability = value;
                RaisePropertyChanged(() => ItsProtectedManagementFramesCapability);
            }
        }

        /// <summary>
        /// The setter is private and only runs from CommandInitialization, so later updates happen
        /// through the collection's own change notifications.
        /// </summary>
        public ObservableCollection<FrameTypeStatsViewModel> ItsFrameTypeStatsCollection
        {
            get { return _frameTypeStatsCollection; }
            private set
            {
                if (value == _frameTypeStatsCollection)
                    return;
                _frameTypeStatsCollection = value;
                RaisePropertyChanged(() => ItsFrameTypeStatsCollection);
            }
        }

        /// <summary>
        /// Rebuilt on every read and never announced through property-changed, so a binding must
        /// read it again to get current text.
        /// </summary>
        public string ItsCapabilitiesContentsForClipboard
        {
            get { return GetCapabilitiesContents(); }
        }
        #endregion //Properties

        #region Commands
        public DelegateCommand ItsLaunchEyePaCommand { get; private set; }

        public DelegateCommand<string> ItsLaunchEyePaWithFileCommand { get; private set; }

        public DelegateCommand ItsEditAliasCommand { get; private set; }

        public DelegateCommand ItsUpdateAliasCommand { get; private set; }

        public DelegateCommand ItsRestoreAliasCommand { get; private set; }

        public DelegateCommand ItsEditModelCommand { get; private set; }

        public DelegateCommand ItsUpdateModelCommand { get; private set; }

        public DelegateCommand ItsRestoreModelCommand { get; private set; }
        #endregion //Commands

        #region Constructors
        /// <summary>
        /// The order matters. CommandInitialization creates the frame statistics collection before
        /// EventSubscriptions, because a scanning-state event goes through StopClientUpdateTimer,
        /// which clears that collection.
        /// </summary>
        [ImportingConstructor]
        public ClientDetailsViewModel(
            IEventAggregator eventAggregator,
            IThresholdDataService thresholdDataService,
            IAuthService authService,
            IWiFiCollectionsService wiFiCollections,
            ScanningStateModel scanningStateModel,
            ILaunchEyePaService launchEyePaService)
        {
            _eventAggregator = eventAggregator;
            ItsSignalThreshold = thresholdDataService.PrimarySignalThreshold;
            _wiFiCollections = wiFiCollections;
            ItsShowPaidFeaturesFlag = authService.ShowPaidFeatures;
            _scanningStateModel = scanningStateModel;
            _launchEyePaService = launchEyePaService;
            CommandInitialization();
            EventSubscriptions();
        }
        #endregion //Constructors

        #region StaticConstructors

        #endregion //StaticConstructors

        #region Destructors
        public void Dispose()
        {
            Dispose(true);
        }

        private void Dispose(bool disposing)
        {

        }
        #endregion //Destructors

        #region Methods



        /// <summary>
        /// Each editable field follows the same cycle. Edit copies the client's current value into
        /// the editable property and raises the edit flag. Update lowers the flag, publishes
        /// metadata carrying the new value, then writes the value to the client. Restore lowers the
        /// flag and reloads the stored value.
        /// </summary>
        private void CommandInitialization()
        {
            ItsEditAliasCommand = new DelegateCommand(() =>
            {
                ItsEditableAlias = ItsClientDetails.GetClientAliasOrDefault();
                ItsEditAliasFlag = true;
            });
            ItsUpdateAliasCommand = new DelegateCommand(() =>
            {
                ItsEditAliasFlag = false;
                // The metadata is built from the client's current metadata with only the alias
                // replaced, and it is published before the client itself is updated.
                ClientMetaData tmpMetaData = ItsClientDetails.GetMetaData().WithClientAlias(ItsEditableAlias);
                ClientMetaData something = tmpMetaData;
                _eventAggregator.GetEvent<ClientMetaDataChangedEvent>().Publish(something);

                ItsClientDetails.UpdateAlias(ItsEditableAlias);
            });
            ItsRestoreAliasCommand = new DelegateCommand(() =>
            {
                ItsEditAliasFlag = false;
                ItsEditableAlias = ItsClientDetails.GetClientAliasOrDefault();
            });
            ItsEditModelCommand = new DelegateCommand(() =>
            {
                ItsEditableModel = ItsClientDetails.GetClientModelOrDefault();
                ItsEditModelFlag = true;
            });
            ItsUpdateModelCommand = new DelegateCommand(() =>
            {
                ItsEditModelFlag = false;
                // Mirrors the alias update: only the model is replaced in the published metadata,
                // and then the client is updated.
                ClientMetaData tmpMetaData = ItsClientDetails.GetMetaData().WithClientModel(ItsEditableModel);
                ClientMetaData something = tmpMetaData;
                _eventAggregator.GetEvent<ClientMetaDataChangedEvent>().Publish(something);
                ItsClientDetails.UpdateModel(ItsEditableModel);
            });
            ItsRestoreModelCommand = new DelegateCommand(() =>
            {
                ItsEditModelFlag = false;
                ItsEditableModel = ItsClientDetails.GetClientModelOrDefault();
            });

            // Checked once here; an install made after the view model is built is not reflected in
            // this flag.
            ItsCanLaunchEyePaFlag = _launchEyePaService.IsInstalled;
            ItsFrameTypeStatsCollection = new ObservableCollection<FrameTypeStatsViewModel>();

            // The parameterless command launches on the client's last-seen spectrum. The string
            // command launches with a capture file path.
            ItsLaunchEyePaCommand = new DelegateCommand(() => LaunchEyePa());
            ItsLaunchEyePaWithFileCommand = new DelegateCommand<string>((file) => LaunchEyePa(file));
        }

        /// <summary>
        /// Only these four events stay subscribed for the whole lifetime. The scan-cycle and timer
        /// subscriptions come and go with the pause state.
        /// </summary>
        private void EventSubscriptions()
        {
            _eventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(OnScanningStateChanged, false);
            _eventAggregator.GetEvent<WiFiCollectionsUpdatedEvent>().Subscribe(OnWiFiCollectionsUpdated);
            _eventAggregator.GetEvent<ClearViewsRequestEvent>().Subscribe(OnClearSelection, false);
            _eventAggregator.GetEvent<RalnoVan.Inssider.Events.PrimarySignalThresholdChangedEvent>().Subscribe(OnPrimarySignalThresholdChanged);
        }

        /// <summary>
        /// The method returns early when every selected item is either unset or still present in
        /// the matching collection. Otherwise, unless scanning is active, it asks for the default
        /// view. For example, a selected client whose key is no longer in Clients while scanning is
        /// paused leads to a RequestDefaultAppViewEvent with the Default capture type.
        /// </summary>
        private void OnWiFiCollectionsUpdated(System.EventArgs obj)
        {
            IBssidDetails bssidDetails = _scanningStateModel.SelectedBssid;
            IClientDetails clientDetails = _scanningStateModel.SelectedClient;
            IEssidDetails connectedEssid = _scanningStateModel.SelectedEssid;

            if ((connectedEssid == null || _wiFiCollections.Essids.Contains(connectedEssid.MakeKey()))
                && (bssidDetails == null || _wiFiCollections.Bssids.Contains(bssidDetails.MakeKey()))
                && (clientDetails == null || _wiFiCollections.Clients.Contains(clientDetails.MakeKey())))
            {
                return;
            }

            if (_scanningStateModel.ScanningState == ScanningState.Active)
                return;

            _eventAggregator.GetEvent<RequestDefaultAppViewEvent>().Publish(new RequestDefaultAppViewEventArgs() { TonicCaptureType = TonicCaptureType.Default });
        }
        public void OnImportsSatisfied()
        {
        }
        /// <summary>
        /// The client and its statistics are always torn down first, so any state other than Paused
        /// leaves the view empty. Only a pause re-reads the selection, subscribes to scan-cycle and
        /// timer events, and fills the capability flags right away instead of waiting for the next
        /// scan cycle.
        /// </summary>
        private void OnScanningStateChanged(ScanningState state)
        {
            StopClientUpdateTimer();
            if (state != ScanningState.Paused)
                return;

            ItsClientDetails = _scanningStateModel.SelectedClient;
            _scanCycleCompletedSubscriptionToken = _eventAggregator.GetEvent<ScanCycleCompletedEvent>().Subscribe(OnScanCycleCompleted, true);
            _centralTimerElapsedSubscriptionToken = _eventAggregator.GetEvent<CentralTimerElapsedEvent>().Subscribe(OnTimerTickForClientUpdate, true);
            UpdateClientState();
        }

        /// <summary>
        /// Frame statistics refresh on even ticks only, so they update at half the timer rate. For
        /// example, tick 4 refreshes and tick 5 returns at once.
        /// </summary>
        private void OnTimerTickForClientUpdate(long tickNumber)
        {
            if (tickNumber % 2 != 0)
                return;
            if (ItsClientDetails == null)
                return;
            UpdateFrameTypeStatsCollection();
        }

        /// <summary>
        /// Only the client reference is cleared here; the frame statistics and capability flags
        /// keep their last values.
        /// </summary>
        private void OnClearSelection(EventArgs obj)
        {
            ItsClientDetails = null;
        }

        /// <summary>
        /// Clears the client and the statistics even when no subscriptions exist, so it also resets
        /// the view on a first or repeated state change.
        /// </summary>
        private void StopClientUpdateTimer()
        {
            if (_scanCycleCompletedSubscriptionToken != null)
            {
                _eventAggregator.GetEvent<ScanCycleCompletedEvent>().Unsubscribe(_scanCycleCompletedSubscriptionToken);
                _scanCycleCompletedSubscriptionToken = null;
            }
            if (_centralTimerElapsedSubscriptionToken != null)
            {
                _eventAggregator.GetEvent<CentralTimerElapsedEvent>().Unsubscribe(_centralTimerElapsedSubscriptionToken);
            }
            ItsClientDetails = null;
            ItsFrameTypeStatsCollection.Clear();
        }

        /// <summary>
        /// A scan cycle refreshes capabilities only when it covered the spectrum of the client's
        /// last-seen channel. The enum spectrum is cast to int to compare it with the event's
        /// CurrentSpectrum, and cycles on any other spectrum are ignored.
        /// </summary>
        private void OnScanCycleCompleted(ScanCycleCompletedEventArgs e)
        {
            IClientDetails tempClientDetails = ItsClientDetails;
            if (tempClientDetails == null)
                return;
            
            // The client is read from the property again here instead of from tempClientDetails.
            int currentSpectrum = (int)ItsClientDetails.LastSeenChannel().GetChannelSpectrum();
            if (e.CurrentSpectrum == currentSpectrum)
            {
                UpdateClientState();
            }
        }

        private void UpdateClientState()
        {
            UpdateAdditionalClientCapabilities();
        }

        /// <summary>
        /// The method works in two passes. First it updates existing rows in place from a snapshot
        /// copy of the client's dictionary and records which frame types it matched. Then it
        /// appends a new row for each frame type in the live dictionary that no row matched. Rows
        /// whose frame type has left the dictionary are kept with their last values.
        /// </summary>
        private void UpdateFrameTypeStatsCollection()
        {
            var frameTypesInCollection = new System.Collections.Generic.HashSet<uint>();

            try
            {
                // Copying into a new dictionary gives the first pass a fixed view. The second pass
                // still enumerates the live Values, so an InvalidOperationException can interrupt
                // it.
                var frameTypes = new System.Collections.Generic.Dictionary<uint, FrameTypeStats>(ItsClientDetails.FrameTypeStatsUnsafe);
                foreach (var frameTypeStatsVM in ItsFrameTypeStatsCollection)
                {
                    if (frameTypes.ContainsKey(frameTypeStatsVM.ItsFrameType))
                    {
                        frameTypeStatsVM.ItsPacketCount = frameTypes[frameTypeStatsVM.ItsFrameType].RxCount;
                        // Air time is divided by 1000 into a double, so a RxAirTime of 2500 is
                        // shown as 2.5.
                        frameTypeStatsVM.ItsAirTime = frameTypes[frameTypeStatsVM.ItsFrameType].RxAirTime / 1000d;
                        frameTypesInCollection.Add(frameTypeStatsVM.ItsFrameType);
                    }
                }

                var frameTypeData = ItsClientDetails.FrameTypeStatsUnsafe.Values;
                foreach (var frameTypeStatsData in frameTypeData)
                {
                    // A frame type that first appears between the snapshot copy and this loop is
                    // still added, because the set holds only the types matched in the first pass.
                    if (!frameTypesInCollection.Contains(frameTypeStatsData.FrameType))
                    {
                        var frameType = new FrameTypeStatsViewModel(frameTypeStatsData.FrameType)
                        {
                            ItsPacketCount = frameTypeStatsData.RxCount,
                            ItsAirTime = frameTypeStatsData.RxAirTime / 1000d
                        };
                        ItsFrameTypeStatsCollection.Add(frameType);
                    }
                }
            }
            catch (InvalidOperationException)
            {
                //Ignore this exception, since items are added and removed asynchronously
            }
        }

        /// <summary>
        /// Capabilities are recomputed on a pause and on each matching scan cycle; the timer path
        /// never calls this method.
        /// </summary>
        private void UpdateAdditionalClientCapabilities()
        {
            // Cache value in case it is updated in between method invocations.
            IClientDetails currentClient = ItsClientDetails;

            if (currentClient == null)
                return;

            // Each flag is set through its equality-checked property, so a binding is notified
            // only when the helper's answer changes.
            ItsBssTransitionCapability = ClientDetailsHelper.IsBssTransitionCapable(ItsClientDetails);
            ItsNeighborReportCapability = ClientDetailsHelper.IsNeighborReportCapable(ItsClientDetails);
            ItsFastRoamingCapability = ClientDetailsHelper.IsFastRoamCapable(ItsClientDetails);
            ItsProtectedManagementFramesCapability = ClientDetailsHelper.IsProtectedManagementFramesCapable(ItsClientDetails);
        }

        /// <summary>
        /// The result is a header line followed by six tab-separated rows. Every row after the
        /// header, including the four capability rows, reads "Unknown" unless the client supports
        /// high throughput. For example, a client without high throughput support gives "MAX MCS
        /// INDEX : \tUnknown".
        /// </summary>
        private string GetCapabilitiesContents()
        {
            StringBuilder contents = new StringBuilder();

            // The header ends with a bare "\n", while the rows use AppendLine and so end with
            // Environment.NewLine.
            contents.Append("CAPABILITIES OF " + ItsClientDetails.ToString() + ".\n");
            contents.AppendLine(
                "MAX MCS INDEX : " + "\t" +
                   (ItsClientDetails.SupportsHighThroughput() ?
                        String.Format("{0}", ItsClientDetails.GetHighThroughputInformation().MaxMCS) :
                        "Unknown"));

            contents.AppendLine(
                "SPATIAL STREAMS : " + "\t" +
                   (ItsClientDetails.SupportsHighThroughput() ?
                        String.Format("{0}", ItsClientDetails.GetHighThroughputInformation().MaxSpatialStreams) :
                        "Unknown"));

            // These rows show the cached capability flags set by
            // UpdateAdditionalClientCapabilities, not values queried again from the client.
            contents.AppendLine(
            "Neighbor Report (802.11k) : " + "\t" + (ItsClientDetails.SupportsHighThroughput() ?
                    AdditionalCapabilitiesStatusToStringConverter.ConvertToString(ItsNeighborReportCapability):
                    "Unknown"));

            contents.AppendLine(
            "Fast Roaming (802.11r) : " + "\t" + (ItsClientDetails.SupportsHighThroughput() ?
                    AdditionalCapabilitiesStatusToStringConverter.ConvertToString(ItsFastRoamingCapability):
                    "Unknown"));

            contents.AppendLine(
            "Network-Assisted Roaming (802.11v) : " + "\t" + (ItsClientDetails.SupportsHighThroughput() ?
                    AdditionalCapabilitiesStatusToStringConverter.ConvertToString(ItsBssTransitionCapability):
                    "Unknown"));

            contents.AppendLine(
            "Protected Management Frames (802.11w) : " + "\t" + (ItsClientDetails.SupportsHighThroughput() ?
                    AdditionalCapabilitiesStatusToStringConverter.ConvertToString(ItsProtectedManagementFramesCapability) :
                    "Unknown"));

            return contents.ToString();
        }

        /// <summary>
        /// Keeps the threshold set at construction in step with later changes published through the
        /// event.
        /// </summary>
        private void OnPrimarySignalThresholdChanged(int signalThreshold)
        {
            ItsSignalThreshold = signalThreshold;
        }

        /// <summary>
        /// Does nothing when no client is shown, that is, whenever scanning is not paused or the
        /// selection was cleared.
        /// </summary>
        private void LaunchEyePa()
        {
            if (ItsClientDetails == null)
                return;

            _launchEyePaService.LaunchEyePa(ItsClientDetails.LastSeenChannel().GetChannelSpectrum());
        }

        /// <summary>
        /// A null or empty path is ignored, so the command does nothing without a file.
        /// </summary>
        private void LaunchEyePa(string capturePath)
        {
            if (!String.IsNullOrEmpty(capturePath))
            {
                _launchEyePaService.LaunchEyePa(capturePath);
            }
        }

        #endregion //Methods
    }
}
