/*
 * Backs a sidebar where the user picks or creates a site, adds rooms to it and records a Wi-Fi
 * snapshot for each room. Site lists arrive through the event aggregator and are merged into
 * ItsSiteInfoCollection. Assigning ItsSelectedSiteInfo runs UpdateSelectedSite, which rebuilds the
 * SSID list, applies the site's topology or starred SSIDs, reloads the rooms and publishes the
 * site URL. Starring changes keep ItsSelectedSsidList in step and push copies to every room. A
 * snapshot blocks site changes while the room is captured and the session is checked, then saves
 * the site id and starred BSSIDs so SetStarredNetworks can restore them when that site is selected
 * again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Device.Location;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using RalnoVan.Cloud;
using RalnoVan.Cloud.Events;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;
using NetworkTopologyAccessPoint = RalnoVan.Inssider.Cloud.Models.NetworkTopologyAccessPoint;
using RalnoVan.Cloud.Windows.Services;
using RalnoVan.Cloud.Windows.Views;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Interfaces;
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.Cloud.Windows.ViewModels
{
    /// <summary>
    /// Exported for composition; the importing constructor receives its services and the site URL
    /// format string from the container.
    /// </summary>
    [Export]
    public class SnapshotViewModel : NotificationObject, IDisposable
    {
        private readonly IRoomSnapshotService _roomSnapshotService;
        private readonly INetworkTopologyTranslationService _networkTopologyService;
        private string _newRoomName;
        private string _siteName;
        private readonly IEventAggregator _eventAggregator;
        private readonly ISessionService _sessionService;
        private readonly ISiteTopologyService _siteTopology;
        private readonly IAppSettingsAccessor _settingsAccessor;
        private SiteInfo _selectedSiteInfo;
        private List<string> _currentSsidsInRooms;
        private bool _showSiteList;
        private bool _siteSelected;
        /// <summary>
        /// Rooms still allowed under the session's room limit; only written when the session has a
        /// limit.
        /// </summary>
        private int _remainingRoomCount;
        private bool _itsReachedMaxNumberOfSitesFlag;
        private bool _itsSelectedSiteIsAllowedToChangeFlag;
        private bool _itsAllowedUnlimitedNumberOfRooms;
        private bool _itsReachedMaxNumberOfRooms;
        private ObservableCollection<SiteInfo> _itsSiteInfoCollection;
        private string _itsUpgradeUrl = "https://links.example/upgrade-plus";
        private string _itsSnapshotsLearnMoreUrl = "https://links.example/inssider-snapshots-learn-more";
        private string _itsSiteUrl;
        private bool _itsSiteInfoAvailableFlag;
        private bool _itsCanTakeSnapshotsFlag;
        private bool _disposed;
        private bool _itsShowSnapshotsSidebarFlag;
        private string _itsSidebarHeader;
        private bool _itsHideSidebarFlag;
        private bool _itsSiteHasRoomFlag;
        private string _itsNewSiteName;
        private bool _itsShowCreateSiteFlag;
        private bool _itsShowAddRoomFlag;
        private bool _itsAddSiteVisibilityFlag;
        /// <summary>
        /// Next id for a locally created site or room; starts at -1 and is decremented on each use,
        /// so sites and rooms share one negative sequence (-1, -2, -3 …) that cannot clash with
        /// positive stored ids.
        /// </summary>
        private int _itsProposedSiteId;
        private ObservableCollection<RoomViewModel> _itsRoomCollection;
        private DelegateCommand _itsAddNewRoomCommand;
        private DelegateCommand<RoomViewModel> _itsSnapshotRoomCommand;
        private DelegateCommand _itsCreateNewSiteCommand;
        private DelegateCommand _itsShowCreateSiteInSidebarCommand;
        private DelegateCommand _itsShowAddRoomInSidebarCommand;
        private DelegateCommand _itsSeeAllNetworksCommand;
        private CollectionViewSource _itsRoomCollectionViewSource;
        private CollectionViewSource _itsSiteInfoCollectionViewSource;
        /// <summary>
        /// Started when the create-site sidebar opens and stopped after the first position arrives;
        /// its coordinates go into new sites.
        /// </summary>
        private GeoCoordinateWatcher _locationWatcher;
        /// <summary>
        /// Stays 0, as does _latitude, until the watcher reports a position, so a site created
        /// before a fix gets 0, 0.
        /// </summary>
        private double _longitude;
        private double _latitude;
        /// <summary>
        /// The SSIDs the rooms compare against; rebuilt from the site topology on selection and
        /// adjusted as networks are starred or unstarred.
        /// </summary>
        private ObservableCollection<string> _itsSelectedSsidList;
        /// <summary>
        /// Format string whose {0} is replaced with the selected site's id to build ItsSiteUrl.
        /// </summary>
        private readonly string _snapShotSiteBaseUrl;
        private bool _itsHasSelectedSsidFlag;


        //It's important that the object is constructed in the UI thread
        [ImportingConstructor]
        public SnapshotViewModel(IEventAggregator eventAggregator, ISessionService sessionService, IRoomSnapshotService roomSnapshotService, INetworkTopologyTranslationService networkTopologyService, ISiteTopologyService siteTopologyService, IAppSettingsAccessor settingsAccessor, [Import("snapShotSiteBaseUrl")] string snapShotSiteBaseUrl)
        {
            _eventAggregator = eventAggregator;
            _sessionService = sessionService;
            _roomSnapshotService = roomSnapshotService;
            _networkTopologyService = networkTopologyService;
            _siteTopology = siteTopologyService;
            _settingsAccessor = settingsAccessor;
            _snapShotSiteBaseUrl = snapShotSiteBaseUrl;

            // Initialize must run before the subscriptions, because the handlers use the
            // collections and commands it creates.
            Initialize();
            InitializeEventHandlers();
        }

        private void Initialize()
        {
            // The watcher is only created here; nothing asks for a position until the create-site
            // sidebar opens.
            InitializeLocationWatcher();

            // Evaluated once at construction; later changes to what SnapshotHelper reports are not
            // picked up.
            ItsCanTakeSnapshotsFlag = SnapshotHelper.CanTakeSnapshot();
            // Commands are created before the collections, so the null checks in the
            // ItsNewRoomName and ItsNewSiteName setters pass once construction is done.
            ItsAddNewRoomCommand = new DelegateCommand(AddRoomExecute, CanExecuteAddRoomValidator);
            // No can-execute delegate is given, so this command is enabled whenever a room row
            // offers it; SnapshotRoomAsync does its own checks.
            ItsSnapshotRoomCommand = new DelegateCommand<RoomViewModel>(SnapshotRoomAsync);
            ItsCreateNewSiteCommand = new DelegateCommand(CreateNewSiteExecute, CanExecuteCreateSiteValidator);
            ItsShowCreateSiteInSidebarCommand = new DelegateCommand(ShowCreateSiteInSidebarExecute);
            ItsShowAddRoomInSidebarCommand = new DelegateCommand(ShowAddRoomInSidebarExecute);
            ItsSeeAllNetworksCommand = new DelegateCommand(SeeAllNetworksExecute);
            _itsRoomCollection = new ObservableCollection<RoomViewModel>();
            // The view source wraps the private collection, so rooms inserted or cleared later
            // show through the bound view without reassigning it.
            ItsRoomCollectionViewSource = new CollectionViewSource { Source = _itsRoomCollection };
            ItsSiteInfoCollection = new ObservableCollection<SiteInfo>();
            ItsSiteInfoCollectionViewSource = new CollectionViewSource { Source = ItsSiteInfoCollection };
            ItsSelectedSsidList = new ObservableCollection<string>();
            ItsShowCreateSiteFlag = false;
            ItsShowAddRoomFlag = false;
            ItsShowSnapshotsSidebarFlag = true;
            ItsSidebarHeader = null;
            ItsHideSidebarFlag = true;
            ItsShowSiteListFlag = false;
            ItsSelectedSiteIsAllowedToChangeFlag = true;
            // Seeds the shared negative id sequence used by NewSiteInfo and NewRoom().
            _itsProposedSiteId = -1;
        }

        private void InitializeEventHandlers()
        {
            // Site lists and live-status changes are delivered on the UI thread because they
            // change bound collections and flags; the starred-network handler is subscribed
            // without that variant.
            _eventAggregator.GetEvent<PreviousSiteInfoAvailableEvent>()
                .SubscribeOnUIThread(PreviousSiteInfoExecute);
            _eventAggregator.GetEvent<RalnoVan.WiFi.Core.Events.StarredNetworkChangedEvent>()
                .Subscribe(StarredNetworkChangedExecute);
            _eventAggregator.GetEvent<RalnoVan.WiFi.Core.Events.LiveStatusChangedEvent>()
                .SubscribeOnUIThread(LiveStatusChangedExecute);
        }

        private void InitializeLocationWatcher()
        {
            _locationWatcher = new GeoCoordinateWatcher();
            // The handler stops the watcher after one reading, so each start yields at most one
            // coordinate update.
            _locationWatcher.PositionChanged += LocationWatcherPositionChanged;
        }

        private void LocationWatcherPositionChanged(object sender, GeoPositionChangedEventArgs<GeoCoordinate> e)
        {
            _longitude = e.Position.Location.Longitude;
            _latitude = e.Position.Location.Latitude;
            // Stopping after the first fix keeps the coordinates fixed until the create-site
            // sidebar is opened again and restarts the watcher.
            if (_locationWatcher != null)
                _locationWatcher.Stop();
        }

        /// <summary>
        /// Any live-status change re-enables site switching and publishes false on
        /// SiteTopologyInitializedEvent; the snapshot sidebar is shown only while live.
        /// </summary>
        private void LiveStatusChangedExecute(bool isLive)
        {
            _sessionService?.SetSiteSelectionChangeability(true);
            _eventAggregator.GetEvent<SiteTopologyInitializedEvent>().Publish(false);
            ItsShowSnapshotsSidebarFlag = isLive;
        }
        /// <summary>
        /// Keeps ItsSelectedSsidList in step with starring and hands a fresh copy to each room.
        /// </summary>
        private void StarredNetworkChangedExecute(RalnoVan.WiFi.Core.Interfaces.IEssidDetails e)
        {
            if (e == null)
                return;

            // A starred ESSID is added only when it is the strongest ESSID of its network group,
            // so each group contributes at most one SSID; Contains prevents duplicates.
            if (e.EssidIsStarred())
            {
                var network = e.GetNetworkGroup();
                if (network?.GetStrongestEssid() == e)
                {
                    if (!ItsSelectedSsidList.Contains(e.ToSsidString()))
                        ItsSelectedSsidList.Add(e.ToSsidString());
                }
            }
            else
                ItsSelectedSsidList.Remove(e.ToSsidString());

            // Drives UI that needs at least one starred SSID.
            ItsHasSelectedSsidFlag = ItsSelectedSsidList.Count > 0;

            foreach (var roomViewModel in _itsRoomCollection)
            {
                // Each room gets its own copy, so later edits to the observable list do not reach
                // rooms until the next starring change.
                roomViewModel.UpdateStarredSsidList(ItsSelectedSsidList.ToList());
            }
        }

        /// <summary>
        /// Add-room is disabled for a blank name or one that matches an existing room without
        /// regard to case: with a room "Lobby", typing "lobby" disables it.
        /// </summary>
        protected bool CanExecuteAddRoomValidator()
        {
            if (String.IsNullOrWhiteSpace(ItsNewRoomName))
                return false;
            foreach (var roomViewModel in _itsRoomCollection)
            {
                if (roomViewModel.ItsName.ToLower() == ItsNewRoomName.ToLower())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// A site can be created only with a non-blank name and at least one selected SSID.
        /// </summary>
        protected bool CanExecuteCreateSiteValidator()
        {
            if (!String.IsNullOrWhiteSpace(ItsNewSiteName) && ItsSelectedSsidList != null && ItsSelectedSsidList.Count > 0)
                return true;
            return false;
        }

        /// <summary>
        /// Merges an incoming site list into ItsSiteInfoCollection by id, without removing sites
        /// that are not in the new list.
        /// </summary>
        private void PreviousSiteInfoExecute(List<SiteInfo> newSitesInfo)
        {
            // Refreshed before the empty-list check, so even an empty delivery updates the
            // site-limit flag.
            ItsReachedMaxNumberOfSitesFlag = _sessionService.ReachedMaxNumberOfSites();
            if (newSitesInfo == null || !newSitesInfo.Any())
                return;

            ItsSiteInfoAvailableFlag = true;

            ItsAllowedUnlimitedNumberOfRoomsFlag = _sessionService.IsAllowedUnlimitedNumberOfRooms();

            foreach (var newSiteInfo in newSitesInfo)
            {
                // Matches on id, so a site delivered twice updates one entry instead of appearing
                // twice.
                var siteInfo = ItsSiteInfoCollection.FirstOrDefault(s => s.id == newSiteInfo.id);
                if (siteInfo == null)
                {
                    // A site new to the collection is added as delivered and marked visible, which
                    // later sends it down the topology path in UpdateSelectedSite.
                    newSiteInfo.visible = true;
                    ItsSiteInfoCollection.Add(newSiteInfo);
                }
                else
                {
                    siteInfo.visible = true;
                    // An existing entry only takes the new rooms and access points when the
                    // incoming data has a room list. Either way it is marked visible and no longer last
                    // retrieved.
                    if (newSiteInfo.rooms != null)
                    {
                        siteInfo.rooms = newSiteInfo.rooms;
                        siteInfo.AccessPoints = newSiteInfo.AccessPoints;
                    }
                    siteInfo.lastRetrieved = false;
                }
            }
            // newSitesInfo is non-empty at this point, so the site list is shown.
            ItsShowSiteListFlag = ItsSiteInfoCollection != null && newSitesInfo.Any();

            // The add-site option stays visible when the list is shown or the session has not
            // reached its site limit.
            ItsAddSiteVisibilityFlag = ItsShowSiteListFlag || !ItsReachedMaxNumberOfSitesFlag;

            // Only the first delivery picks a site; assigning the property runs UpdateSelectedSite
            // through its setter. A site chosen earlier is kept.
            if (ItsSelectedSiteInfo == null)
                ItsSelectedSiteInfo = ItsSiteInfoCollection.First();
        }

        /// <summary>
        /// Applies the newly selected site to the topology services, the rooms and the bound
        /// properties; the ItsSelectedSiteInfo setter calls it before raising PropertyChanged.
        /// </summary>
        private void UpdateSelectedSite()
        {
            if (ItsSelectedSiteInfo == null)
                return;

            ItsSelectedSsidList.Clear();
            if (ItsSelectedSiteInfo.AccessPoints != null)
            {
                // The HashSet removes SSIDs repeated across access points, radios and BSSIDs;
                // empty or null SSIDs are skipped, and null radio or BSSID lists are passed over.
                var ssids = new HashSet<string>();
                foreach (var accessPoint in ItsSelectedSiteInfo.AccessPoints)
                {
                    if (accessPoint.Radios == null)
                        continue;
                    foreach (var radio in accessPoint.Radios)
                    {
                        if (radio.Bssids == null)
                            continue;
                        foreach (var bssid in radio.Bssids)
                        {
                            if (!String.IsNullOrEmpty(bssid.Ssid))
                                ssids.Add(bssid.Ssid);
                        }
                    }
                }

                foreach (var ssid in ssids)
                {
                    ItsSelectedSsidList.Add(ssid);
                }
            }

            foreach (var room in _itsRoomCollection)
            {
                room.UpdateAccessPoints();
            }

            // A visible site (one delivered in a site list) first restores saved starred networks,
            // then applies its full topology; a site that is not visible gets only the SSID list
            // built above.
            if (ItsSelectedSiteInfo.visible)
            {
                SetStarredNetworks();
                _networkTopologyService.ApplySiteTopology(ItsSelectedSiteInfo);
            }
            else
            {
                _networkTopologyService.ApplyStarredSsids(ItsSelectedSsidList.ToList());
            }

            // The session is told the new site before UpdateRooms and the URL update, so listeners
            // on those steps see the current selection.
            _sessionService.SetSiteSelectionChangeability(true);
            _sessionService.SetSelectedSite(ItsSelectedSiteInfo);
            UpdateRooms();
            ItsSiteSelectedFlag = true;
            ItsSiteName = ItsSelectedSiteInfo.name;
            // With a format of "sites/{0}" and site id 42 this gives "sites/42"; the setter also
            // publishes the URL.
            ItsSiteUrl = string.Format(_snapShotSiteBaseUrl, ItsSelectedSiteInfo.id);
            UpdateRemainingRoomCount();
            // Published last, once rooms, URL and room count reflect the new site.
            _eventAggregator.GetEvent<SiteTopologyInitializedEvent>().Publish(true);
        }

        /// <summary>
        /// Handles the snapshot command, so it is async void; it refuses when no networks are
        /// starred and asks for confirmation when the starred networks have more than one distinct
        /// primary SSID.
        /// </summary>
        private async void SnapshotRoomAsync(RoomViewModel roomViewModel)
        {
            if (_siteTopology.GetNetworks().Count == 0)
            {
                MessageBox.Show(
                    "No networks are starred. Please star at least one network before taking a snapshot.",
                    "No Networks Selected", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Networks without a primary ESSID are dropped and names are de-duplicated: two
            // starred networks both named "Home" give one name and no prompt; "Home" and "Office"
            // give two and the prompt appears.
            var essidNames = _siteTopology.GetNetworks()
                .Select(network => network.GetPrimaryEssid()?.ToSsidString())
                .Where(name => name != null)
                .Distinct()
                .ToList();
            if (essidNames.Count > 1 && MessageBox.Show(
                    "You have multiple unrelated networks starred. Submitting this snapshot will combine them into one site.\n\nThis may cause issues if these networks are at different physical locations.\n\nWould you like to continue?",
                    "Multiple Networks Detected", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.No)
                return;

            // The room's flag stays true for the whole awaited snapshot so its row can show that a
            // capture is in progress.
            roomViewModel.ItsSnapshotTakingFlag = true;
            await ExecuteSnapshotAsync(roomViewModel);
            roomViewModel.ItsSnapshotTakingFlag = false;
        }

        /// <summary>
        /// Site switching is blocked from before the capture until the session check and the
        /// settings save finish, so the room cannot end up under a different site.
        /// </summary>
        private async Task ExecuteSnapshotAsync(RoomViewModel roomViewModel)
        {
            var room = roomViewModel.ItsRoom;

            ItsSelectedSiteIsAllowedToChangeFlag = false;
            var roomSnapshot = _roomSnapshotService.GetRoomSnapshot(room);
            if (roomSnapshot == null)
            {
                // A null snapshot only lifts the block; the room is left unchanged and nothing is
                // published.
                ItsSelectedSiteIsAllowedToChangeFlag = true;
                return;
            }

            room.visible = true;
            // The room's signal strength becomes the highest radio quality: qualities 40, 72 and
            // 55 give 72. With no non-null radios the previous value is kept.
            var radios = roomSnapshot.radios.Where(r => r != null)
                .ToList();
            if (radios.Count > 0)
                room.signalStrength = radios.Select(r => r.quality).Max();

            _eventAggregator.GetEvent<SnapshotTakenEvent>().Publish(EventArgs.Empty);
            room.snapshot = roomSnapshot;
            roomViewModel.UpdateAccessPoints();

            // The session check runs after the snapshot is attached to the room and before the
            // details are saved.
            await CheckSessionAsync();

            SaveLastSnapshotDetails();
            ItsSelectedSiteIsAllowedToChangeFlag = true;
        }

        private async Task CheckSessionAsync()
        {
            await _sessionService.CheckSessionAsync();
        }

        /// <summary>
        /// Saves the selected site's id and a comma-joined list of every BSSID under the starred
        /// networks, for example "A,B,C"; SetStarredNetworks reads both back.
        /// </summary>
        private void SaveLastSnapshotDetails()
        {
            var site = ItsSelectedSiteInfo;
            if (site == null)
                return;
            _settingsAccessor.WriteDefaultSetting("lastSnapshotSiteId", ItsSelectedSiteInfo.id);
            var bssidList = new List<string>();
            foreach (var network in _siteTopology.GetNetworks())
            {
                foreach (var essid in network.GetEssids())
                {
                    foreach (var bssid in essid.GetBssids())
                    {
                        bssidList.Add(bssid.GetMacAsMacId());
                    }
                }
            }

            _settingsAccessor.WriteDefaultSetting("lastSnapshotStarredBssids", string.Join(",", bssidList));
        }

        /// <summary>
        /// Restores starred networks only when the selected site is the one last snapshotted; every
        /// other case clears the stars by passing null.
        /// </summary>
        private void SetStarredNetworks()
        {
            var site = ItsSelectedSiteInfo;
            if (site == null)
            {
                _siteTopology.SetStarredNetwork(null);
                return;
            }

            // Compared as a long against the site id, so a site never snapshotted from here takes
            // the clear-stars branch unless its id matches the stored value.
            var lastSiteId = _settingsAccessor.ReadDefaultSetting<long>("lastSnapshotSiteId");
            if (lastSiteId != ItsSelectedSiteInfo.id)
            {
                _siteTopology.SetStarredNetwork(null);
                return;
            }

            var bssidsStr = _settingsAccessor.ReadDefaultSetting<string>("lastSnapshotStarredBssids");
            if (String.IsNullOrEmpty(bssidsStr))
            {
                _siteTopology.SetStarredNetwork(null);
                return;
            }

            // Empty entries are dropped and duplicates merged: ",A,,A" gives the single BSSID A.
            var bssidList = new HashSet<string>(bssidsStr.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries));
            if (bssidList.Count <= 0)
            {
                _siteTopology.SetStarredNetwork(null);
                return;
            }

            _siteTopology.SetStarredNetwork(bssidList);
        }

        /// <summary>
        /// Tells subscribers to show all networks and hides the sidebar.
        /// </summary>
        private void SeeAllNetworksExecute()
        {
            _eventAggregator.GetEvent<SeeAllNetworksEvent>().Publish(EventArgs.Empty);
            ItsHideSidebarFlag = true;
        }

        /// <summary>
        /// Rebuilds the room view models from the selected site, treating a null room list as
        /// empty.
        /// </summary>
        private void UpdateRooms()
        {
            _itsRoomCollection.Clear();
            if (ItsSelectedSiteInfo == null)
                return;
            foreach (var room in ItsSelectedSiteInfo.rooms ?? new List<Room>())
            {
                // Only rooms with a positive id are listed; locally created rooms carry negative
                // ids and are not recreated by a rebuild.
                if (room.id > 0)
                    _itsRoomCollection.Add(NewRoom(room));
            }
            ItsSiteHasRoomFlag = _itsRoomCollection.Count > 0;
        }

        /// <summary>
        /// With unlimited rooms it returns at once, leaving both limit properties as they were.
        /// </summary>
        private void UpdateRemainingRoomCount()
        {
            if (_sessionService.IsAllowedUnlimitedNumberOfRooms())
            {
                return;
            }
            // With 5 allowed rooms and 3 listed this gives 2 remaining and the limit not reached;
            // with 5 listed, 0 remaining and reached.
            ItsReachedMaxNumberOfRoomsFlag = _itsRoomCollection.Count >= _sessionService.GetAllowedNumberOfRooms();
            ItsRemainingRoomCount = _sessionService.GetAllowedNumberOfRooms() - _itsRoomCollection.Count;
        }

        /// <summary>
        /// Builds a local site that is not visible and is marked lastRetrieved, with empty room and
        /// access point lists and the last watcher coordinates; the caller adds and selects it.
        /// </summary>
        private SiteInfo NewSiteInfo()
        {
            var newSiteInfo = new SiteInfo();
            newSiteInfo.name = ItsNewSiteName;
            // Takes the next negative id, so the first site created here gets -1 unless a room has
            // already used it.
            newSiteInfo.id = _itsProposedSiteId--;
            newSiteInfo.rooms = new List<Room>();
            newSiteInfo.AccessPoints = new List<NetworkTopologyAccessPoint>();
            newSiteInfo.mapImage = null;
            newSiteInfo.mapFile = null;
            newSiteInfo.visible = false;
            newSiteInfo.lastRetrieved = true;
            newSiteInfo.longitude = _longitude;
            newSiteInfo.latitude = _latitude;
            UpdateRemainingRoomCount();
            // Published here, and again by UpdateSelectedSite when CreateNewSiteExecute selects
            // the site.
            _eventAggregator.GetEvent<SiteTopologyInitializedEvent>().Publish(true);

            return newSiteInfo;
        }

        /// <summary>
        /// Adds a room at the front of both the view collection and the site's room list, so both
        /// keep the same order.
        /// </summary>
        private void AddRoomExecute()
        {
            if (ItsSelectedSiteInfo == null)
                return;

            // NewRoom() returns null for an empty name; it also clears the name, which disables
            // the command again.
            var room = NewRoom();
            if (room == null)
                return;
            _itsRoomCollection.Insert(0, NewRoom(room));

            ItsSelectedSiteInfo.rooms.Insert(0, room);
            // Recounted after the insert; the count done inside NewRoom() ran before the room was
            // added.
            UpdateRemainingRoomCount();

            ItsHideSidebarFlag = true;
            ItsSiteHasRoomFlag = true;
        }

        /// <summary>
        /// Each room view model gets a copy of the current SSID list, so later changes reach it
        /// only through UpdateStarredSsidList.
        /// </summary>
        private RoomViewModel NewRoom(Room room)
        {
            return new RoomViewModel(room, ItsSelectedSsidList.ToList());
        }

        /// <summary>
        /// Clearing the name runs the setter, which re-evaluates the add-room and snapshot
        /// commands.
        /// </summary>
        public void ResetForNewSnapshot()
        {
            ItsNewRoomName = null;
        }

        /// <summary>
        /// Returns the sidebar to its hidden, empty state; the Show…Execute handlers call it before
        /// turning on their own panel.
        /// </summary>
        private void ResetSidebar()
        {
            ItsShowCreateSiteFlag = false;
            ItsShowAddRoomFlag = false;
            ItsHideSidebarFlag = true;
        }

        private void ShowAddRoomInSidebarExecute()
        {
            ResetSidebar();
            ItsShowAddRoomFlag = true;
            ItsHideSidebarFlag = false;
            ItsSidebarHeader = "Add a new room";
        }
        /// <summary>
        /// Starting the watcher here gives a position fix a chance to arrive before the user
        /// confirms the new site.
        /// </summary>
        private void ShowCreateSiteInSidebarExecute()
        {
            if (_locationWatcher != null)
                _locationWatcher.Start();
            ResetSidebar();
            ItsShowCreateSiteFlag = true;
            ItsHideSidebarFlag = false;
            ItsSidebarHeader = "Create a site";
        }
        /// <summary>
        /// Adds the new site and selects it; selection runs UpdateSelectedSite, which takes the
        /// starred-SSID path because the site is not visible.
        /// </summary>
        private void CreateNewSiteExecute()
        {
            var newSite = NewSiteInfo();
            if (newSite == null)
                return;

            ItsSiteInfoCollection.Add(newSite);
            ItsSiteSelectedFlag = true;
            ItsSiteInfoAvailableFlag = true;
            ItsSelectedSiteInfo = newSite;
            ItsShowSiteListFlag = true;
            // Clearing the name disables the create command through the setter, so the same input
            // cannot create a second site.
            ItsNewSiteName = null;
            ItsHideSidebarFlag = true;
        }

        /// <summary>
        /// Builds a room from ItsNewRoomName with the next negative id: after one site took -1, the
        /// first room gets -2.
        /// </summary>
        private Room NewRoom()
        {
            if (String.IsNullOrEmpty(ItsNewRoomName))
                return null;

            var newId = _itsProposedSiteId--;
            var room = new Room(newId, ItsNewRoomName);

            room.lastRetrieved = true;
            // Clearing the name before returning re-evaluates the commands; the caller already
            // holds the Room.
            ItsNewRoomName = null;
            UpdateRemainingRoomCount();
            return room;
        }

        #region interface

        /// <summary>
        /// Set once in Initialize; no change notification is raised, so bindings read it only once.
        /// </summary>
        public CollectionViewSource ItsRoomCollectionViewSource
        {
            get { return _itsRoomCollectionViewSource; }
            private set
            {
                _itsRoomCollectionViewSource = value;
            }
        }

        public CollectionViewSource ItsSiteInfoCollectionViewSource
        {
            get { return _itsSiteInfoCollectionViewSource; }
            private set
            {
                _itsSiteInfoCollectionViewSource = value;
            }
        }

        /// <summary>
        /// Assigned once in Initialize; the code changes the collection in place and the setter
        /// raises no notification.
        /// </summary>
        public ObservableCollection<string> ItsSelectedSsidList
        {
            get { return _itsSelectedSsidList;}
            set
            {
                _itsSelectedSsidList = value;
            }
        }

        /// <summary>
        /// Setters in this region return early on an unchanged value, so PropertyChanged fires only
        /// on real changes.
        /// </summary>
        public ObservableCollection<SiteInfo> ItsSiteInfoCollection
        {
            get { return _itsSiteInfoCollection; }
            private set
            {
                if (_itsSiteInfoCollection == value)
                    return;
                _itsSiteInfoCollection = value;
                RaisePropertyChanged(() => ItsSiteInfoCollection);
            }
        }

        public bool ItsCanTakeSnapshotsFlag
        {
            get
            {
                return _itsCanTakeSnapshotsFlag;
            }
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
            get
            {
                return _showSiteList;
            }
            set
            {
                if (_showSiteList == value)
                    return;
                _showSiteList = value;
                RaisePropertyChanged(() => ItsShowSiteListFlag);
            }
        }

        public bool ItsSiteSelectedFlag
        {
            get
            {
                return _siteSelected;
            }
            set
            {
                if (_siteSelected == value)
                    return;
                _siteSelected = value;
                RaisePropertyChanged(() => ItsSiteSelectedFlag);
            }
        }

        /// <summary>
        /// False while a snapshot is being taken; ExecuteSnapshotAsync sets it back to true when it
        /// finishes or finds no snapshot.
        /// </summary>
        public bool ItsSelectedSiteIsAllowedToChangeFlag
        {
            get
            {
                return _itsSelectedSiteIsAllowedToChangeFlag;
            }
            set
            {
                if (_itsSelectedSiteIsAllowedToChangeFlag == value)
                    return;
                _itsSelectedSiteIsAllowedToChangeFlag = value;
                RaisePropertyChanged(() => ItsSelectedSiteIsAllowedToChangeFlag);
            }
        }

        /// <summary>
        /// UpdateSelectedSite runs before PropertyChanged, so listeners to this property see the
        /// rooms, SSIDs and URL already updated. Assigning the same instance again does nothing.
        /// </summary>
        public SiteInfo ItsSelectedSiteInfo
        {
            get { return _selectedSiteInfo; }
            set
            {
                if (_selectedSiteInfo == value)
                    return;
                _selectedSiteInfo = value;
                UpdateSelectedSite();
                RaisePropertyChanged(() => ItsSelectedSiteInfo);
            }
        }

        public bool ItsShowCreateSiteFlag
        {
            get
            {
                return _itsShowCreateSiteFlag;
            }
            private set
            {
                if (value == _itsShowCreateSiteFlag)
                    return;
                _itsShowCreateSiteFlag = value;
                RaisePropertyChanged(() => ItsShowCreateSiteFlag);
            }
        }

        public bool ItsShowAddRoomFlag
        {
            get
            {
                return _itsShowAddRoomFlag;
            }
            private set
            {
                if (value == _itsShowAddRoomFlag)
                    return;
                _itsShowAddRoomFlag = value;
                RaisePropertyChanged(() => ItsShowAddRoomFlag);
            }
        }

        public string ItsSidebarHeader
        {
            get
            {
                return _itsSidebarHeader;
            }
            private set
            {
                if (_itsSidebarHeader == value)
                    return;
                _itsSidebarHeader = value;
                RaisePropertyChanged(() => ItsSidebarHeader);
            }
        }

        /// <summary>
        /// True hides the sidebar; the Show…Execute handlers set it to false, and adding a room,
        /// creating a site or showing all networks set it back to true.
        /// </summary>
        public bool ItsHideSidebarFlag
        {
            get
            {
                return _itsHideSidebarFlag;
            }
            set
            {
                if (value == _itsHideSidebarFlag)
                    return;
                _itsHideSidebarFlag = value;
                RaisePropertyChanged(() => ItsHideSidebarFlag);
            }
        }

        public bool ItsSiteHasRoomFlag
        {
            get
            {
                return _itsSiteHasRoomFlag;
            }
            set
            {
                if (value == _itsSiteHasRoomFlag)
                    return;
                _itsSiteHasRoomFlag = value;
                RaisePropertyChanged(() => ItsSiteHasRoomFlag);
            }
        }
        public bool ItsHasSelectedSsidFlag
        {
            get { return _itsHasSelectedSsidFlag; }
            set
            {
                if (_itsHasSelectedSsidFlag == value)
                    return;

                _itsHasSelectedSsidFlag = value;
                RaisePropertyChanged(() => ItsHasSelectedSsidFlag);
            }
        }

        /// <summary>
        /// Empty input is stored as null, so "" and null count as the same name; each change
        /// re-evaluates the create-site command.
        /// </summary>
        public string ItsNewSiteName
        {
            get { return _itsNewSiteName; }
            set
            {
                if (_itsNewSiteName == value)
                    return;
                _itsNewSiteName = (String.IsNullOrEmpty(value)) ? null : value;
                if (ItsCreateNewSiteCommand != null)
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

        public DelegateCommand ItsSeeAllNetworksCommand
        {
            get { return _itsSeeAllNetworksCommand; }
            private set { _itsSeeAllNetworksCommand = value; }
        }

        public string ItsSiteName
        {
            get
            {
                return _siteName;
            }
            set
            {
                if (_siteName == value)
                    return;
                _siteName = value;
                RaisePropertyChanged(() => ItsSiteName);
            }
        }

        /// <summary>
        /// Empty input is stored as null; each change re-evaluates both the add-room and snapshot
        /// commands.
        /// </summary>
        public string ItsNewRoomName
        {
            get
            {
                return _newRoomName;
            }
            set
            {
                if (_newRoomName == value)
                    return;
                _newRoomName = (String.IsNullOrEmpty(value)) ? null : value;
                if (ItsAddNewRoomCommand != null)
                    ItsAddNewRoomCommand.RaiseCanExecuteChanged();
                if (ItsSnapshotRoomCommand != null)
                    ItsSnapshotRoomCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => ItsNewRoomName);
            }
        }

        public bool ItsReachedMaxNumberOfSitesFlag
        {
            get { return _itsReachedMaxNumberOfSitesFlag; }
            set
            {
                if (_itsReachedMaxNumberOfSitesFlag == value)
                    return;
                _itsReachedMaxNumberOfSitesFlag = value;
                RaisePropertyChanged(() => ItsReachedMaxNumberOfSitesFlag);
            }
        }

        /// <summary>
        /// Only set in PreviousSiteInfoExecute, from whether the site list is shown and the site
        /// limit.
        /// </summary>
        public bool ItsAddSiteVisibilityFlag
        {
            get
            {
                return _itsAddSiteVisibilityFlag;
            }
            private set
            {
                if (_itsAddSiteVisibilityFlag == value)
                    return;
                _itsAddSiteVisibilityFlag = value;
                RaisePropertyChanged(() => ItsAddSiteVisibilityFlag);
            }
        }

        public bool ItsAllowedUnlimitedNumberOfRoomsFlag
        {
            get
            {
                return _itsAllowedUnlimitedNumberOfRooms;
            }
            set
            {
                if (_itsAllowedUnlimitedNumberOfRooms == value)
                    return;
                _itsAllowedUnlimitedNumberOfRooms = value;
                RaisePropertyChanged(() => ItsAllowedUnlimitedNumberOfRoomsFlag);
            }
        }

        public bool ItsReachedMaxNumberOfRoomsFlag
        {
            get
            {
                return _itsReachedMaxNumberOfRooms;
            }
            set
            {
                if (_itsReachedMaxNumberOfRooms == value)
                    return;
                _itsReachedMaxNumberOfRooms = value;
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
        /// Allowed rooms minus listed rooms, so it goes below zero when more rooms are listed than
        /// allowed: 3 allowed and 4 listed gives -1.
        /// </summary>
        public int ItsRemainingRoomCount
        {

            get { return _remainingRoomCount; }
            set
            {
                if (_remainingRoomCount == value)
                    return;
                _remainingRoomCount = value;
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

        /// <summary>
        /// Every change is also published on SiteOnrampartUrlAvailableEvent before PropertyChanged,
        /// so subscribers outside the view get the new URL.
        /// </summary>
        public string ItsSiteUrl
        {
            get
            {
                return _itsSiteUrl;
            }
            set
            {
                if (_itsSiteUrl == value)
                    return;
                _itsSiteUrl = value;
                _eventAggregator.GetEvent<SiteOnrampartUrlAvailableEvent>().Publish(_itsSiteUrl);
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
        #endregion

        #region IDisposable

        /// <summary>
        /// Standard dispose pattern; repeated calls return early on _disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the location watcher is released; the event aggregator subscriptions are not
        /// touched here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
                return;

            if (disposing)
            {
                if (_locationWatcher != null)
                    _locationWatcher.Dispose();
            }

            _disposed = true;
        }

        #endregion
    }
}
