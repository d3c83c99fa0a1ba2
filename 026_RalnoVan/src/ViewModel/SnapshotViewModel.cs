/*
 * Drives a snapshot panel in which the user picks or creates a site, adds named rooms to it and
 * takes a radio snapshot of each room. Site lists arrive through PreviousSiteInfoAvailableEvent
 * and the chosen SSID through the starred-network events. Choosing a site, either through the
 * ItsSelectedSiteInfo setter or by auto-selection, loads that site's topology, resets the snapshot
 * session service for it and rebuilds the room list. Rooms and sites made locally take negative
 * ids from one shared counter, which keeps them apart from the positive ids that UpdateRoomList
 * lists. Commands, collections and view sources are created in InitializeFields before any event
 * subscription, because the handlers and setters use them.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using RalnoVan.Chrome;
using RalnoVan.Event;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Interface;
using RalnoVan.Local.Cloud.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.ViewModel
{
    /// <summary>
    /// The value-property setters below return early on an unchanged value, so PropertyChanged is
    /// raised only on a real change.
    /// </summary>
    public class SnapshotViewModel : NotificationObject
    {
        #region private Constants

        /// <summary>
        /// Starting values for ItsUpgradeUrl and ItsSnapshotsLearnMoreUrl. The matching fields
        /// below are initialized from them, and the public setters may replace them.
        /// </summary>
        private const string UPGRADE_URL = "https://www.ralnovan.com/support/product-guides/chanalyzer-cloud/upgrade-to-chanalyzer-cloud-paid/?utm_medium=email&utm_source=xpanel";
        private const string SNAPSHOTS_LEARN_MORE_URL = "https://www.ralnovan.com/support/product-guides/chanalyzer-cloud/learn-about-the-ap-placement-tool/";

        #endregion

        #region private Members

        private AbstractColorScheme _itsColorScheme;
        private readonly StyleProvider _itsStyleProvider;
        private readonly IChanalyzerAuthenticationService _itsAuthenticationService;
        private readonly ISnapshotSessionService _itsSnapshotSessionService;
        private readonly IRoomSnapshotService _itsRoomSnapshotService;
        private readonly ISiteTopologyService _itsSiteTopologyService;
        /// <summary>
        /// A composite format string. OnSiteInfoChanged and OnSiteSelected fill its {0} with the
        /// selected site's id to build ItsSiteUrl.
        /// </summary>
        private readonly string _itsSnapshotBaseUrl;
        private readonly IEventAggregator _itsEventAggregator;

        private SiteInfo _itsSelectedSiteInfo;
        private ObservableCollection<SiteInfo> _itsSiteInfoCollection;
        private ObservableCollection<RoomViewModel> _itsRoomCollection;
        private string _itsNewRoomName;
        private string _itsSiteName;
        private string _itsNewSiteName;
        private string _itsSelectedSsid;
        private string _itsUpgradeUrl = UPGRADE_URL;
        private string _itsSiteUrl;
        private string _itsSnapshotsLearnMoreUrl = SNAPSHOTS_LEARN_MORE_URL;
        private int _itsRemainingRoomCount;
        private bool _itsShowSiteListFlag;
        private bool _itsSiteSelectedFlag;
        private bool _itsReachedMaxNumberOfSitesFlag;
        private bool _itsReachedMaxNumberOfRoomsFlag;
        private bool _itsSelectedSiteIsAllowedToChangeFlag;
        private bool _itsAddSiteVisibilityFlag;
        private bool _itsAllowedUnlimitedNumberOfRoomsFlag;
        private bool _itsSiteInfoAvailableFlag;
        private bool _itsCanTakeSnapshotsFlag;
        private bool _itsShowSnapshotsSidebarFlag;
        private bool _itsShowCreateSiteFlag;
        private bool _itsShowAddRoomFlag;
        private bool _itsHideSidebarFlag;
        private bool _itsSiteHasRoomFlag;
        /// <summary>
        /// Source of temporary ids for the rooms and sites created here. It starts at -1 and is
        /// post-decremented on each use, giving -1, -2, -3 and so on. ResetAllAccessPoints rewinds
        /// it to -1.
        /// </summary>
        private int _itsCounter;
        private DelegateCommand _itsAddNewRoomCommand;
        private DelegateCommand<RoomViewModel> _itsSnapshotRoomCommand;
        private DelegateCommand _itsCreateNewSiteCommand;
        private DelegateCommand _itsShowCreateSiteInSidebarCommand;
        private DelegateCommand _itsShowAddRoomInSidebarCommand;
        private DelegateCommand<string> _itsNavigateCommand;
        /// <summary>
        /// Views bind through these sources. The wrapped collections are created once and then only
        /// mutated in place, so Source never needs to be reassigned.
        /// </summary>
        private CollectionViewSource _itsRoomCollectionViewSource;
        private CollectionViewSource _itsSiteInfoCollectionViewSource;

        #endregion

        #region public Properties

        /// <summary>
        /// Read from the style provider at construction and again on every ColorSchemeChangedEvent.
        /// </summary>
        public AbstractColorScheme ItsColorScheme
        {
            get { return _itsColorScheme; }
            set
            {
                if (_itsColorScheme == value) return;
                _itsColorScheme = value;
                RaisePropertyChanged(() => ItsColorScheme);
            }
        }


        /// <summary>
        /// Assigned only in InitializeFields. After that it grows through UpdateSiteInfoList and
        /// OnCreateNewSiteAndRoom.
        /// </summary>
        public ObservableCollection<SiteInfo> ItsSiteInfoCollection
        {
            get { return _itsSiteInfoCollection; }
            private set
            {
                if (_itsSiteInfoCollection == value) return;
                _itsSiteInfoCollection = value;
                RaisePropertyChanged(() => ItsSiteInfoCollection);
            }
        }

        /// <summary>
        /// Set once at construction from the signed-in user's paid flag. It is false when the
        /// service or its user is null, and nothing in this class sets it later.
        /// </summary>
        public bool ItsCanTakeSnapshotsFlag
        {
            get { return _itsCanTakeSnapshotsFlag; }
            set
            {
                if (value == _itsCanTakeSnapshotsFlag)
                    return;

                _itsCanTakeSnapshotsFlag = value;
                RaisePropertyChanged(() => ItsCanTakeSnapshotsFlag);
            }
        }

        public bool ItsShowSiteListFlag
        {
            get { return _itsShowSiteListFlag; }
            set
            {
                if (_itsShowSiteListFlag == value) return;
                _itsShowSiteListFlag = value;
                RaisePropertyChanged(() => ItsShowSiteListFlag);
            }
        }

        /// <summary>
        /// Set true whenever a site becomes selected here; nothing in this class clears it.
        /// </summary>
        public bool ItsSiteSelectedFlag
        {
            get { return _itsSiteSelectedFlag; }
            set
            {
                if (_itsSiteSelectedFlag == value) return;
                _itsSiteSelectedFlag = value;
                RaisePropertyChanged(() => ItsSiteSelectedFlag);
            }
        }

        /// <summary>
        /// Cleared while a snapshot is taken and sent, so the view can lock site switching.
        /// OnSnapshotRoom sets it back in its finally block.
        /// </summary>
        public bool ItsSelectedSiteIsAllowedToChangeFlag
        {
            get { return _itsSelectedSiteIsAllowedToChangeFlag; }
            set
            {
                if (_itsSelectedSiteIsAllowedToChangeFlag == value) return;
                _itsSelectedSiteIsAllowedToChangeFlag = value;
                RaisePropertyChanged(() => ItsSelectedSiteIsAllowedToChangeFlag);
            }
        }

        /// <summary>
        /// Assigning a different site runs OnSiteInfoChanged before PropertyChanged is raised, so
        /// bindings see the new site only after its topology, session and room list already match
        /// it. Assigning null stores and announces it, but OnSiteInfoChanged returns at once and
        /// the previous rooms, name and url stay in place.
        /// </summary>
        public SiteInfo ItsSelectedSiteInfo
        {
            get { return _itsSelectedSiteInfo; }
            set
            {
                if (_itsSelectedSiteInfo == value) return;

                _itsSelectedSiteInfo = value;

                OnSiteInfoChanged();

                RaisePropertyChanged(() => ItsSelectedSiteInfo);
            }
        }

        /// <summary>
        /// Fed by the starred-network events. New local sites build their topology from it, and
        /// CanCreateNewSite requires it to be non-null, which is why the create command is
        /// requeried here.
        /// </summary>
        public string ItsSelectedSsid
        {
            get { return _itsSelectedSsid; }
            set
            {
                if (_itsSelectedSsid == value) return;

                _itsSelectedSsid = value;
                RaisePropertyChanged(() => ItsSelectedSsid);

                ItsCreateNewSiteCommand.RaiseCanExecuteChanged();
            }
        }

        public bool ItsShowCreateSiteFlag
        {
            get { return _itsShowCreateSiteFlag; }
            private set
            {
                if (value == _itsShowCreateSiteFlag) return;
                _itsShowCreateSiteFlag = value;
                RaisePropertyChanged(() => ItsShowCreateSiteFlag);
            }
        }

        public bool ItsShowAddRoomFlag
        {
            get { return _itsShowAddRoomFlag; }
            private set
            {
                if (value == _itsShowAddRoomFlag) return;
                _itsShowAddRoomFlag = value;
                RaisePropertyChanged(() => ItsShowAddRoomFlag);
            }
        }

        /// <summary>
        /// Set to a form title when a sidebar form opens; ResetSidebar leaves it unchanged.
        /// </summary>
        private string _itsSidebarHeader;
        public string ItsSidebarHeader
        {
            get { return _itsSidebarHeader; }
            private set
            {
                if (value == _itsSidebarHeader) return;
                _itsSidebarHeader = value;
                RaisePropertyChanged(() => ItsSidebarHeader);
            }
        }

        /// <summary>
        /// Starts true. Within this class only the two show-in-sidebar handlers set it false, and
        /// adding a room or creating a site sets it true again.
        /// </summary>
        public bool ItsHideSidebarFlag
        {
            get { return _itsHideSidebarFlag; }
            set
            {
                if (value == _itsHideSidebarFlag) return;
                _itsHideSidebarFlag = value;
                RaisePropertyChanged(() => ItsHideSidebarFlag);
            }
        }

        /// <summary>
        /// Set from the rebuilt count in UpdateRoomList and set true by OnAddNewRoom.
        /// </summary>
        public bool ItsSiteHasRoomFlag
        {
            get { return _itsSiteHasRoomFlag; }
            set
            {
                if (value == _itsSiteHasRoomFlag) return;
                _itsSiteHasRoomFlag = value;
                RaisePropertyChanged(() => ItsSiteHasRoomFlag);
            }
        }

        /// <summary>
        /// Empty strings are stored as null. The equality check compares the raw value first, so
        /// assigning an empty string while the field is null still passes the check and raises both
        /// notifications. A name made only of spaces is kept, but CanCreateNewSite rejects it.
        /// </summary>
        public string ItsNewSiteName
        {
            get { return _itsNewSiteName; }
            set
            {
                if (value == _itsNewSiteName) return;
                _itsNewSiteName = (string.IsNullOrEmpty(value)) ? null : value;
                ItsCreateNewSiteCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => ItsNewSiteName);
            }
        }


        public DelegateCommand ItsAddNewRoomCommand
        {
            get { return _itsAddNewRoomCommand; }
            private set { _itsAddNewRoomCommand = value; }
        }

        public DelegateCommand<RoomViewModel> ItsSnapshotRoomCommand
        {
            get { return _itsSnapshotRoomCommand; }
            private set { _itsSnapshotRoomCommand = value; }
        }

        public DelegateCommand ItsCreateNewSiteCommand
        {
            get { return _itsCreateNewSiteCommand; }
            private set { _itsCreateNewSiteCommand = value; }
        }

        public DelegateCommand ItsShowCreateSiteInSidebarCommand
        {
            get { return _itsShowCreateSiteInSidebarCommand; }
            private set { _itsShowCreateSiteInSidebarCommand = value; }
        }

        public DelegateCommand ItsShowAddRoomInSidebarCommand
        {
            get { return _itsShowAddRoomInSidebarCommand; }
            private set { _itsShowAddRoomInSidebarCommand = value; }
        }

        public string ItsSiteName
        {
            get { return _itsSiteName; }
            set
            {
                if (_itsSiteName == value) return;
                _itsSiteName = value;
                RaisePropertyChanged(() => ItsSiteName);
            }
        }


        /// <summary>
        /// Uses the same null normalization as ItsNewSiteName. Both room commands are requeried, so
        /// the add button follows the typed name and the duplicate check in CanAddNewRoom.
        /// </summary>
        public string ItsNewRoomName
        {
            get { return _itsNewRoomName; }
            set
            {
                if (_itsNewRoomName == value) return;
                _itsNewRoomName = (string.IsNullOrEmpty(value)) ? null : value;
                ItsAddNewRoomCommand.RaiseCanExecuteChanged();
                ItsSnapshotRoomCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => ItsNewRoomName);
            }
        }

        public bool ItsReachedMaxNumberOfSitesFlag
        {
            get { return _itsReachedMaxNumberOfSitesFlag; }
            set
            {
                if (_itsReachedMaxNumberOfSitesFlag == value) return;
                _itsReachedMaxNumberOfSitesFlag = value;
                RaisePropertyChanged(() => ItsReachedMaxNumberOfSitesFlag);
            }
        }

        /// <summary>
        /// Computed in UpdateSiteInfoList as "list shown, or site maximum not reached". With no
        /// list and the maximum reached it is false.
        /// </summary>
        public bool ItsAddSiteVisibilityFlag
        {
            get { return _itsAddSiteVisibilityFlag; }
            private set
            {
                if (_itsAddSiteVisibilityFlag == value) return;
                _itsAddSiteVisibilityFlag = value;
                RaisePropertyChanged(() => ItsAddSiteVisibilityFlag);
            }
        }

        public bool ItsAllowedUnlimitedNumberOfRoomsFlag
        {
            get { return _itsAllowedUnlimitedNumberOfRoomsFlag; }
            set
            {
                if (_itsAllowedUnlimitedNumberOfRoomsFlag == value) return;
                _itsAllowedUnlimitedNumberOfRoomsFlag = value;
                RaisePropertyChanged(() => ItsAllowedUnlimitedNumberOfRoomsFlag);
            }
        }

        public bool ItsReachedMaxNumberOfRoomsFlag
        {
            get { return _itsReachedMaxNumberOfRoomsFlag; }
            set
            {
                if (_itsReachedMaxNumberOfRoomsFlag == value) return;
                _itsReachedMaxNumberOfRoomsFlag = value;
                RaisePropertyChanged(() => ItsReachedMaxNumberOfRoomsFlag);
            }
        }

        public bool ItsSiteInfoAvailableFlag
        {
            get { return _itsSiteInfoAvailableFlag; }
            set
            {
                if (value == _itsSiteInfoAvailableFlag)
                    return;

                _itsSiteInfoAvailableFlag = value;
                RaisePropertyChanged(() => ItsSiteInfoAvailableFlag);
            }
        }

        /// <summary>
        /// The session's rooms-per-site maximum minus the listed rooms: a maximum of 5 with 3 rooms
        /// gives 2. It is not updated for unlimited sessions, and it goes negative if more rooms
        /// are listed than allowed.
        /// </summary>
        public int ItsRemainingRoomCount
        {
            get { return _itsRemainingRoomCount; }
            set
            {
                if (_itsRemainingRoomCount == value) return;
                _itsRemainingRoomCount = value;
                RaisePropertyChanged(() => ItsRemainingRoomCount);
            }
        }

        public string ItsUpgradeUrl
        {
            get { return _itsUpgradeUrl; }
            set
            {
                if (value == _itsUpgradeUrl)
                    return;
                _itsUpgradeUrl = value;
                RaisePropertyChanged(() => ItsUpgradeUrl);
            }
        }

        public string ItsSnapshotsLearnMoreUrl
        {
            get { return _itsSnapshotsLearnMoreUrl; }
            set
            {
                if (value == _itsSnapshotsLearnMoreUrl)
                    return;
                _itsSnapshotsLearnMoreUrl = value;
                RaisePropertyChanged(() => ItsSnapshotsLearnMoreUrl);
            }
        }

        public string ItsSiteUrl
        {
            get { return _itsSiteUrl; }
            set
            {
                if (value == _itsSiteUrl) return;
                _itsSiteUrl = value;
                RaisePropertyChanged(() => ItsSiteUrl);
            }
        }

        public bool ItsShowSnapshotsSidebarFlag
        {
            get
            {
                return _itsShowSnapshotsSidebarFlag;
            }
            set
            {
                if (value == _itsShowSnapshotsSidebarFlag)
                    return;
                _itsShowSnapshotsSidebarFlag = value;
                RaisePropertyChanged(() => ItsShowSnapshotsSidebarFlag);
            }
        }

        public DelegateCommand<string> ItsNavigateCommand
        {
            get { return _itsNavigateCommand; }
            private set { _itsNavigateCommand = value; }
        }

        public CollectionViewSource ItsRoomCollectionViewSource
        {
            get { return _itsRoomCollectionViewSource; }
            private set { _itsRoomCollectionViewSource = value; }
        }

        public CollectionViewSource ItsSiteInfoCollectionViewSource
        {
            get { return _itsSiteInfoCollectionViewSource; }
            private set { _itsSiteInfoCollectionViewSource = value; }
        }

        #endregion

        #region public Method

        /// <summary>
        /// The base url is imported under the contract name snapShotSiteBaseUrl. The services are
        /// stored before the two initialization steps, because both steps read them.
        /// </summary>
        public SnapshotViewModel(
            IEventAggregator eventAggregator,
            StyleProvider styleProvider,
            IChanalyzerAuthenticationService authenticationService,
            ISnapshotSessionService snapshotSessionService,
            IRoomSnapshotService roomSnapshotService,
            ISiteTopologyService siteTopologyService,
            [Import("snapShotSiteBaseUrl")] string snapshotBaseUrl)
        {
            _itsEventAggregator = eventAggregator;
            _itsStyleProvider = styleProvider;
            _itsAuthenticationService = authenticationService;
            _itsSnapshotSessionService = snapshotSessionService;
            _itsRoomSnapshotService = roomSnapshotService;
            _itsSiteTopologyService = siteTopologyService;
            _itsSnapshotBaseUrl = snapshotBaseUrl;
            // InitializeFields must run first. Subscribed handlers set ItsSelectedSsid and fill
            // the collections, which reaches the commands and collections created there.
            InitializeFields();
            InitializeSubscriptions();
        }

        private void InitializeFields()
        {
            // The first temporary id handed out will be -1.
            _itsCounter = -1;

            ItsCanTakeSnapshotsFlag = _itsAuthenticationService?.ItsUser != null && _itsAuthenticationService.ItsUser.ItsPaidUserFlag;
            ItsHideSidebarFlag = true;
            ItsSelectedSiteIsAllowedToChangeFlag = true;
            // _itsStyleProvider is dereferenced without a check, so the constructor needs a
            // non-null provider.
            ItsColorScheme = _itsStyleProvider.ItsDisplayColorScheme;

            ItsSiteInfoCollection = new ObservableCollection<SiteInfo>();
            ItsSiteInfoCollectionViewSource = new CollectionViewSource { Source = ItsSiteInfoCollection };

            _itsRoomCollection = new ObservableCollection<RoomViewModel>();
            ItsRoomCollectionViewSource = new CollectionViewSource { Source = _itsRoomCollection };

            ItsNavigateCommand = new DelegateCommand<string>(OnNavigate);
            // AddNewRoom and CreateNewSite are the only commands created with a can-execute check.
            ItsAddNewRoomCommand = new DelegateCommand(OnAddNewRoom, CanAddNewRoom);
            ItsCreateNewSiteCommand = new DelegateCommand(OnCreateNewSiteAndRoom, CanCreateNewSite);
            ItsShowCreateSiteInSidebarCommand = new DelegateCommand(OnShowCreateSiteInSidebar);
            ItsShowAddRoomInSidebarCommand = new DelegateCommand(OnShowAddRoomInSidebar);
            ItsSnapshotRoomCommand = new DelegateCommand<RoomViewModel>(OnSnapshotRoom);
        }

        private void InitializeSubscriptions()
        {
            // All four handlers run on the UI thread, where the bound observable collections are
            // changed. Both starred-network events share one handler.
            _ = _itsEventAggregator.GetEvent<ColorSchemeChangedEvent>().SubscribeOnUIThread(OnColorSchemeChanged);
            _itsEventAggregator.GetEvent<StarredNetworkUpdatedEvent>().SubscribeOnUIThread(OnStarredNetworkUpdated);
            _itsEventAggregator.GetEvent<StarredNetworkChangeRequestEvent>().SubscribeOnUIThread(OnStarredNetworkUpdated);
            _itsEventAggregator.GetEvent<PreviousSiteInfoAvailableEvent>().SubscribeOnUIThread(UpdateSiteInfoList);
        }

        /// <summary>
        /// Rewinds the temporary-id counter, then takes the SSID from the new starred network.
        /// </summary>
        private void OnStarredNetworkUpdated(INetworkDataGroup selectedNetwork)
        {
            ResetAllAccessPoints();
            SelectSiteByBssid(selectedNetwork);
        }

        private void ResetAllAccessPoints()
        {
            // Only rewinds the temporary-id counter, so ids handed out after a starred-network
            // change start again at -1.
            _itsCounter = -1;
        }

        /// <summary>
        /// Takes the SSID of the network's first member. A null network, null members or an empty
        /// member list leaves ItsSelectedSsid null. No site is selected here.
        /// </summary>
        private void SelectSiteByBssid(INetworkDataGroup network)
        {
            if (network != null && network.ItsMembers != null)
            {
                ItsSelectedSsid = network.ItsMembers.FirstOrDefault()?.ItsSsid;
                return;
            }

            ItsSelectedSsid = null;
        }

        /// <summary>
        /// This is async void because it is a command handler, so exceptions from the awaited work
        /// are not observed by any caller. The room's busy flag and the site-change lock are
        /// cleared however the await completes.
        /// </summary>
        private async void OnSnapshotRoom(RoomViewModel roomViewModel)
        {
            // Set before the await, so the room shows as busy through both the snapshot and the
            // send.
            roomViewModel.ItsSnapshotTakingFlag = true;
            try
            {
                await TakeSnapshotAndUpdateRadioList(roomViewModel);
            }
            catch (Exception)
            {
            }
            finally
            {
                roomViewModel.ItsSnapshotTakingFlag = false;
                ItsSelectedSiteIsAllowedToChangeFlag = true;
            }
        }

        private async Task TakeSnapshotAndUpdateRadioList(RoomViewModel roomViewModel)
        {
            Room room = roomViewModel.ItsRoom;

            // Site switching is locked while a snapshot is taken and sent. It is unlocked on both
            // exits, the null-snapshot return and normal completion. If SendSnapshots throws,
            // OnSnapshotRoom unlocks it.
            ItsSelectedSiteIsAllowedToChangeFlag = false;
            // TakeSnapshot is synchronous. A null result means no snapshot, and the room is left
            // untouched.
            RoomSnapshot snapshot = _itsRoomSnapshotService.TakeSnapshot(room);
            if (snapshot == null)
            {
                ItsSelectedSiteIsAllowedToChangeFlag = true;
                return;
            }

            // The room is marked scanned as soon as a snapshot exists, even when it holds no
            // usable radio.
            room.ItsHasBeenScannedFlag = true;

            // Null radio entries are dropped. With radios at -70, -55 and -80 the room's last RSSI
            // becomes -55; when no radio is left, the previous ItsLastRssi stays.
            List<RadioSnapshot> radios = snapshot.ItsRadioSnapshots.Where(x => x != null).ToList();
            if (radios != null && radios.Count > 0)
            {
                room.ItsLastRssi = radios.Select(x => x.ItsRssi).Max();
            }

            // The snapshot is stored on the room and its view model refreshed before SendSnapshots
            // is awaited.
            room.ItsRoomSnapshot = snapshot;
            roomViewModel.UpdateAccessPoints();

            await AddSnapshotToActiveSite();

            ItsSelectedSiteIsAllowedToChangeFlag = true;
        }

        private async Task AddSnapshotToActiveSite()
        {
            await _itsSnapshotSessionService.SendSnapshots();
        }

        private void OnSiteInfoChanged()
        {
            // A null selection is ignored, and the rooms, name and url of the last site stay.
            if (ItsSelectedSiteInfo == null)
            {
                return;
            }

            // Sites from the loaded list, flagged in UpdateSiteInfoList, rebuild topology from
            // their recorded access points. Sites created here start with the flag false and use
            // the current SSID instead.
            if (ItsSelectedSiteInfo.ItsHasBeenSentFlag)
            {
                List<string> bssids = new List<string>();
                // Walks each access point, then each radio, then each bssid entry, collecting
                // every entry's ItsSsid into the list named bssids, duplicates included.
                foreach (NetworkTopologyAccessPoint accessPoint in ItsSelectedSiteInfo.ItsNetworkTopologyAccessPoints)
                {
                    foreach (NetworkTopologyRadio radio in accessPoint.ItsRadios)
                    {
                        foreach (NetworkTopologyBssid networkTopologyBssid in radio.ItsBssids)
                        {
                            bssids.Add(networkTopologyBssid.ItsSsid);
                        }
                    }
                }

                _itsSiteTopologyService.InitializeFromRampart(bssids);
            }
            else
            {
                _itsSiteTopologyService.InitializeWithSsid(ItsSelectedSsid);
            }

            // The session is reset and pointed at the site before the rooms are rebuilt and
            // availability is recomputed, so the counts reflect the new site.
            _itsSnapshotSessionService.ResetSite(true);
            _itsSnapshotSessionService.InitializeWithSelectedSite(ItsSelectedSiteInfo);
            UpdateRoomList();
            ItsSiteSelectedFlag = true;
            ItsSiteName = ItsSelectedSiteInfo.ItsSiteName;

            // With a site id of 42, the {0} in the base format becomes 42; a local site with id -3
            // yields -3.
            ItsSiteUrl = string.Format(_itsSnapshotBaseUrl, ItsSelectedSiteInfo.ItsSiteId);
            UpdateSnapshotAvailability();
            // Published last, once the topology, session and rooms all match the new site.
            _itsEventAggregator.GetEvent<SiteTopologyInitializedEvent>().Publish(true);
        }

        /// <summary>
        /// Handler for PreviousSiteInfoAvailableEvent. The limits and ItsSiteInfoAvailableFlag are
        /// set before the empty check, so even a null or empty list marks site info as available.
        /// </summary>
        private void UpdateSiteInfoList(List<SiteInfo> siteInfos)
        {
            ItsReachedMaxNumberOfSitesFlag = _itsSnapshotSessionService.ItsHasReachedMaxSitesFlag;
            ItsAllowedUnlimitedNumberOfRoomsFlag = _itsSnapshotSessionService.ItsUnlimited;
            ItsSiteInfoAvailableFlag = true;

            if (siteInfos == null || siteInfos.Count <= 0)
            {
                return;
            }

            // Merges by site id. Unknown sites are added as they are; known ones keep their
            // existing object and only get the sent flag. Every listed site ends up flagged as
            // sent. When one list repeats an id, only the first entry is added.
            foreach (SiteInfo siteInfo in siteInfos)
            {
                SiteInfo foundSiteInfo =
                    ItsSiteInfoCollection.FirstOrDefault(a => a.ItsSiteId == siteInfo.ItsSiteId);
                if (foundSiteInfo == null)
                {
                    siteInfo.ItsHasBeenSentFlag = true;
                    ItsSiteInfoCollection.Add(siteInfo);
                }
                else
                {
                    foundSiteInfo.ItsHasBeenSentFlag = true;
                }
            }

            // Only non-empty lists reach this point, so the list is shown and, through the next
            // line, the add-site control becomes visible too.
            ItsShowSiteListFlag = ItsSiteInfoCollection != null && siteInfos.Any();

            ItsAddSiteVisibilityFlag = ItsShowSiteListFlag || !ItsReachedMaxNumberOfSitesFlag;

            // Auto-selects the first site only when nothing is selected yet; a later list leaves
            // an existing choice alone.
            if (ItsSelectedSiteInfo == null)
            {
                OnSiteSelected(ItsSiteInfoCollection.FirstOrDefault());
            }
        }

        /// <summary>
        /// A null argument does nothing. Assigning the site first triggers OnSiteInfoChanged, which
        /// also loads its topology and publishes SiteTopologyInitializedEvent. The steps after that
        /// set the session, rooms, name, url and availability for the same site.
        /// </summary>
        private void OnSiteSelected(SiteInfo selectedSiteInfo)
        {
            if (selectedSiteInfo == null)
                return;

            ItsSelectedSiteInfo = selectedSiteInfo;
            _itsSnapshotSessionService.ResetSite(true);
            _itsSnapshotSessionService.InitializeWithSelectedSite(ItsSelectedSiteInfo);
            UpdateRoomList();
            ItsSiteSelectedFlag = true;
            ItsSiteName = ItsSelectedSiteInfo.ItsSiteName;
            ItsSiteUrl = string.Format(_itsSnapshotBaseUrl, ItsSelectedSiteInfo.ItsSiteId);
            UpdateSnapshotAvailability();
        }

        /// <summary>
        /// Unlimited sessions return early, so the max-reached flag and remaining count keep their
        /// earlier values. Otherwise, with a maximum of 3: 2 rooms give false and 1 remaining; 3
        /// rooms give true and 0.
        /// </summary>
        private void UpdateSnapshotAvailability()
        {
            if (_itsSnapshotSessionService.ItsUnlimited)
                return;

            ItsReachedMaxNumberOfRoomsFlag =
                _itsRoomCollection.Count >= _itsSnapshotSessionService.ItsMaxRoomsPerSite;
            ItsRemainingRoomCount = _itsSnapshotSessionService.ItsMaxRoomsPerSite - _itsRoomCollection.Count;
        }

        /// <summary>
        /// The list is cleared first, so a null selection leaves it empty and ItsSiteHasRoomFlag
        /// unchanged. Only rooms with an id above zero are listed; rooms holding this class's
        /// negative temporary ids, or id 0, are skipped on a rebuild.
        /// </summary>
        private void UpdateRoomList()
        {
            _itsRoomCollection.Clear();

            if (ItsSelectedSiteInfo == null)
            {
                return;
            }

            foreach (Room room in ItsSelectedSiteInfo.ItsRooms)
            {
                if (room.ItsId > 0)
                {
                    _itsRoomCollection.Add(AddRoomToRoomlist(room));
                }
            }

            ItsSiteHasRoomFlag = _itsRoomCollection.Count > 0;
        }

        /// <summary>
        /// Only builds a RoomViewModel tied to the current SSID; callers insert it into the list.
        /// </summary>
        private RoomViewModel AddRoomToRoomlist(Room room)
        {
            return new RoomViewModel(room, ItsSelectedSsid);
        }

        #endregion

        #region private Method

        private void OnColorSchemeChanged(EventArgs e)
        {
            ItsColorScheme = _itsStyleProvider.ItsDisplayColorScheme;
        }

        /// <summary>
        /// Null or empty uris are ignored. Others open in the browser with a fixed analytics label.
        /// </summary>
        private void OnNavigate(string uri)
        {
            if (!string.IsNullOrEmpty(uri))
            {
                UrlNavigator.NavigateInBrowserWithAnalyticsTracking(uri, "Snapshot_Xpanel2_Click");
            }
        }

        private void OnAddNewRoom()
        {
            if (ItsSelectedSiteInfo == null)
                return;

            Room room = CreateRoom();
            if (room == null)
                return;

            // The view model goes to the front of the displayed list and the room to the front of
            // the site's room list, so both show the newest room first.
            _itsRoomCollection.Insert(0, AddRoomToRoomlist(room));
            // A site is selected here, because the method returns early without one. The command
            // is enabled with no selected site as long as a room name is entered.
            ItsSelectedSiteInfo.ItsRooms.Insert(0, room);
            // Recounted after the insert, so with a maximum of 3 the third room sets the
            // max-reached flag.
            UpdateSnapshotAvailability();
            ItsHideSidebarFlag = true;
            ItsSiteHasRoomFlag = true;
        }

        /// <summary>
        /// Returns null when no name has been entered. The id uses a post-decrement: with the
        /// counter at -1, the room gets -1 and the counter moves to -2.
        /// </summary>
        private Room CreateRoom()
        {
            if (string.IsNullOrEmpty(ItsNewRoomName))
                return null;

            Room room = new Room(_itsCounter--, ItsNewRoomName) { ItsIsNewRoomFlag = true };
            // Clearing the name empties the input and, through the ItsNewRoomName setter, disables
            // the add command.
            ItsNewRoomName = null;


            // This runs before OnAddNewRoom inserts the new room, so the count here excludes it.
            // OnAddNewRoom recalculates availability after the insert.
            UpdateSnapshotAvailability();
            return room;
        }

        /// <summary>
        /// Creates only the site; rooms are added later with the add-room command. The site is
        /// added to the collection before it is selected, so the list already contains it when
        /// OnSiteInfoChanged runs. Its sent flag is false, so its topology starts from
        /// ItsSelectedSsid.
        /// </summary>
        private void OnCreateNewSiteAndRoom()
        {
            SiteInfo siteInfo = CreateSiteInfo();

            if (siteInfo == null)
                return;

            ItsSiteInfoCollection.Add(siteInfo);
            ItsSiteInfoAvailableFlag = true;
            ItsSelectedSiteInfo = siteInfo;
            ItsSiteSelectedFlag = true;
            ItsShowSiteListFlag = true;
            // Clearing the name disables the create command again.
            ItsNewSiteName = null;
            ItsHideSidebarFlag = true;
        }

        /// <summary>
        /// The site id comes from the same counter as room ids, so a new site and a new room get
        /// different negative ids until the counter is rewound. Every collection starts empty, so
        /// later code can iterate it without null checks.
        /// </summary>
        private SiteInfo CreateSiteInfo()
        {
            SiteInfo newSiteInfo = new SiteInfo { ItsSiteName = ItsNewSiteName };
            newSiteInfo.ItsSiteId = _itsCounter--;
            newSiteInfo.ItsRooms = new List<Room>();
            newSiteInfo.ItsNetworkTopologyAccessPoints = new List<NetworkTopologyAccessPoint>();
            newSiteInfo.ItsClientInfos = new List<ClientCloudMetaData>();
            newSiteInfo.ItsBssidsSeen = new Dictionary<ulong, string>();
            newSiteInfo.ItsHasBeenSentFlag = false;
            // Runs while the previous site is still selected, so it counts that site's rooms;
            // selecting the new site recomputes it. OnSiteInfoChanged then publishes the topology
            // event a second time.
            UpdateSnapshotAvailability();
            _itsEventAggregator.GetEvent<SiteTopologyInitializedEvent>().Publish(true);
            return newSiteInfo;
        }

        /// <summary>
        /// ResetSidebar first closes both forms, so only the site-name form ends up open.
        /// </summary>
        private void OnShowCreateSiteInSidebar()
        {
            ResetSidebar();
            ItsShowCreateSiteFlag = true;
            ItsHideSidebarFlag = false;
            ItsSidebarHeader = "Name Your Space";
        }

        /// <summary>
        /// Same sequence as OnShowCreateSiteInSidebar, but it opens the room-name form.
        /// </summary>
        private void OnShowAddRoomInSidebar()
        {
            ResetSidebar();
            ItsShowAddRoomFlag = true;
            ItsHideSidebarFlag = false;
            ItsSidebarHeader = "Name Your Room";
        }

        /// <summary>
        /// Hides the sidebar and both forms; each caller then reopens the one it needs.
        /// </summary>
        private void ResetSidebar()
        {
            ItsHideSidebarFlag = true;
            ItsShowAddRoomFlag = false;
            ItsShowCreateSiteFlag = false;
        }

        /// <summary>
        /// Needs a non-blank name and a known SSID, because OnSiteInfoChanged builds a new site's
        /// topology from that SSID.
        /// </summary>
        private bool CanCreateNewSite()
        {
            if (string.IsNullOrWhiteSpace(ItsNewSiteName))
            {
                return false;
            }

            if (ItsSelectedSsid == null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Rejects blank names and names already in the displayed list, ignoring case: with a room
        /// named Lobby, typing lobby disables the command. Only the current site's listed rooms are
        /// compared.
        /// </summary>
        private bool CanAddNewRoom()
        {
            if (string.IsNullOrWhiteSpace(ItsNewRoomName))
            {
                return false;
            }

            foreach (RoomViewModel roomVM in _itsRoomCollection)
            {
                if (roomVM.ItsName.ToLower() == ItsNewRoomName.ToLower())
                {
                    return false;
                }
            }
            return true;
        }

        #endregion
    }
}
