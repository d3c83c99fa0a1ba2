/*
 * Gathers the state a snapshot screen binds to: the selected site and SSID, site and room lists,
 * sidebar visibility, room and site limits, link addresses, and commands for adding rooms,
 * creating sites, snapshotting a room and showing all networks. The class is exported for MEF
 * composition and keeps snapshot, topology translation, event aggregation and session services in
 * readonly fields. Every public member is an auto-property, so none raises change notification.
 * Commands, collection view sources, the site collection, the sidebar header and several
 * visibility flags have private setters and can be assigned only inside the class.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Data;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    /// <summary>
    /// Export registers the class with MEF under its own type, so importers of SnapshotViewModel
    /// receive an instance from composition.
    /// </summary>
    [Export]
    public class SnapshotViewModel : NotificationObject
    {
        #region Private Fields

        /// <summary>
        /// Being readonly, the service references can be assigned only at declaration or in a
        /// constructor.
        /// </summary>
        private readonly IRoomSnapshotService _roomSnapshotService;
        private readonly INetworkTopologyTranslationService _networkTopologyTranslationService;

        private string _upgradeUrl;

        private string _snapshotsLearnMoreUrl;

        private readonly IEventAggregator _eventAggregator;

        private readonly ISessionService _sessionService;

        private SiteInfo _selectedSiteInfo;

        private string _selectedSsid;

        private bool _canTakeSnapshots;

        private bool _showSiteList;

        private bool _siteSelected;

        private bool _selectedSiteIsAllowedToChange;

        private int _remainingRoomCount;

        private bool _reachedMaxNumberOfSites;

        private bool _allowedUnlimitedNumberOfRooms;

        private bool _reachedMaxNumberOfRooms;

        private ObservableCollection<SiteInfo> _siteInfoCollection;

        private string _siteUrl;

        private bool _showCreateSite;

        private bool _showAddRoom;

        private string _sidebarHeader;

        private string _newSiteName;

        private bool _hideSidebar;

        private ObservableCollection<RoomViewModel> _rooms;

        private string _siteName;

        private bool _siteHasRoom;

        private bool _siteInfoAvailable;

        private string _newRoomName;

        private bool _addSiteVisibility;

        private bool _showSnapshotsSidebar;

        private string _statusText;

        private int _roomLimit;

        private DelegateCommand _addNewRoomCommand;

        private DelegateCommand<RoomViewModel> _snapshotRoomCommand;

        private DelegateCommand _createNewSiteCommand;

        private DelegateCommand _showCreateSiteInSidebarCommand;

        private DelegateCommand _showAddRoomInSidebarCommand;

        private DelegateCommand _seeAllNetworksCommand;

        private CollectionViewSource _roomCollectionViewSource;

        private CollectionViewSource _siteInfoCollectionViewSource;

        #endregion  Private Fields

        #region Public Properties

        /// <summary>
        /// The private setter fixes the collection instance from outside, but callers can still add
        /// or remove items, and ObservableCollection reports those changes.
        /// </summary>
        public ObservableCollection<SiteInfo> ItsSiteInfoCollection { get; private set; }

        public bool ItsCanTakeSnapshotsFlag { get; set; }

        public bool ItsShowSiteListFlag { get; set; }

        public bool ItsSiteSelectedFlag { get; set; }

        public bool ItsSelectedSiteIsAllowedToChangeFlag { get; set; }

        /// <summary>
        /// Nothing here ties this value to ItsSiteInfoCollection, so any SiteInfo or null can be
        /// assigned.
        /// </summary>
        public SiteInfo ItsSelectedSiteInfo { get; set; }

        public string ItsSelectedSsid { get; set; }

        public bool ItsShowCreateSiteFlag { get; private set; }

        public bool ItsShowAddRoomFlag { get; private set; }

        public string ItsSidebarHeader { get; private set; }

        public bool ItsHideSidebarFlag { get; set; }

        public bool ItsSiteHasRoomFlag { get; set; }

        public string ItsNewSiteName { get; set; }

        /// <summary>
        /// Gets the command being used to add a new room.
        /// </summary>
        /// <value>The add new room command.</value>
        public DelegateCommand ItsAddNewRoomCommand { get; private set; }

        /// <summary>
        /// Gets the command being used to update the snapshot for a room.
        /// </summary>
        public DelegateCommand<RoomViewModel> ItsSnapshotRoomCommand { get; private set; }

        /// <summary>
        /// The command objects are set only from inside the class, and views bind to these
        /// properties to invoke them.
        /// </summary>
        public DelegateCommand ItsCreateNewSiteCommand { get; private set; }

        public DelegateCommand ItsShowCreateSiteInSidebarCommand { get; private set; }

        public DelegateCommand ItsShowAddRoomInSidebarCommand { get; private set; }

        public DelegateCommand ItsSeeAllNetworksCommand { get; private set; }

        public string ItsSiteName { get; set; }

        public string ItsNewRoomName { get; set; }

        public bool ItsReachedMaxNumberOfSitesFlag { get; set; }

        public bool ItsAddSiteVisibilityFlag { get; private set; }

        /// <summary>
        /// The room-limit flags are independent booleans, and nothing here stops unlimited rooms
        /// and reached-maximum from both being true.
        /// </summary>
        public bool ItsAllowedUnlimitedNumberOfRoomsFlag { get; set; }

        public bool ItsReachedMaxNumberOfRoomsFlag { get; set; }

        public bool ItsSiteInfoAvailableFlag { get; set; }

        /// <summary>
        /// A plain int with no range checks, so it accepts zero or negative values.
        /// </summary>
        public int ItsRemainingRoomCount { get; set; }

        /// <summary>
        /// The link addresses are held as plain strings with no format validation.
        /// </summary>
        public string ItsUpgradeUrl { get; set; }

        public string ItsSnapshotsLearnMoreUrl { get; set; }

        public string ItsSiteUrl { get; set; }

        public bool ItsShowSnapshotsSidebarFlag { get; set; }

        /// <summary>
        /// A CollectionViewSource gives WPF controls a view of a collection that they can sort,
        /// filter and group without changing the collection itself.
        /// </summary>
        public CollectionViewSource ItsRoomCollectionViewSource { get; private set; }

        public CollectionViewSource ItsSiteInfoCollectionViewSource { get; private set; }
        #endregion  Public Properties
    }
}
