using RalnoVan.Inssider.Cloud.Interfaces;
using RalnoVan.Inssider.Cloud.Models;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using Brushes = System.Windows.Media.Brushes;
using Point = System.Windows.Point;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Events;
using System.Windows.Controls;
using RalnoVan.Inssider.Security;
using System.IO.Pipes;
using RalnoVan.Inssider.Perf.Filters;
using RalnoVan.WiFi.Core;

namespace RalnoVan.Inssider.Cloud.Windows.ViewModels
{
    /// <summary>
    /// View model backing the snapshot functionality
    /// </summary>
    [Export]
    public partial class SnapshotViewModel : NotificationObject
    {
        #region Fields
        private readonly IRoomSnapshotService _roomSnapshotService;
        private readonly INetworkTopologyTranslationService _networkTranslationService;
        private string _upgradeUrl;
        private string _snapshotsLearnMoreUrl;
        private readonly IEventAggregator _eventAggregator;
        private readonly ISessionService _sessionService;
        private SiteInfo _selectedSiteInfo;
        private string _selectedSsid;
        private bool _canTakeSnapshotsFlag;
        private bool _showSiteListFlag;
        private bool _siteSelectedFlag;
        private bool _selectedSiteIsAllowedToChangeFlag;
        private int _remainingRoomCount;
        private bool _reachedMaxNumberOfSitesFlag;
        private bool _reachedMaxNumberOfRoomsFlag;
        private bool _allowedUnlimitedNumberOfRoomsFlag;
        private ObservableCollection<SiteInfo> _siteInfoCollection;
        private string _siteName;
        private bool _showCreateSiteFlag;
        private bool _showAddRoomFlag;
        private string _sidebarHeader;
        private string _newSiteName;
        private bool _hideSidebarFlag;
        private ObservableCollection<RoomViewModel> _roomViewModelCollection;
        private string _newRoomName;
        private bool _siteHasRoomFlag;
        private bool _siteInfoAvailableFlag;
        private string _siteUrl;
        private bool _addSiteVisibilityFlag;
        private bool _showSnapshotsSidebarFlag;
        private string _selectedSiteId;
        private int _roomCount;
        private DelegateCommand _addNewRoomCommand;
        private DelegateCommand<RoomViewModel> _snapshotRoomCommand;
        private DelegateCommand _createNewSiteCommand;
        private DelegateCommand _showCreateSiteInSidebarCommand;
        private DelegateCommand _showAddRoomInSidebarCommand;
        private DelegateCommand _seeAllNetworksCommand;
        private CollectionViewSource _roomCollectionViewSource;
        private CollectionViewSource _siteInfoCollectionViewSource;
        #endregion

        #region Constructor
        /// <summary>
        /// Create a new instance of the SnapshotViewModel, with relevant 
        /// Services injected through MEF
        /// </summary>
        [ImportingConstructor]
        public SnapshotViewModel(IRoomSnapshotService snapshotService,
                                 INetworkTopologyTranslationService networkTranslationService,
                                 IEventAggregator eventAggregator,
                                 ISessionService sessionService)
        {
            // Save the instances of the required services
            _roomSnapshotService = snapshotService;
            _networkTranslationService = networkTranslationService;
            _eventAggregator = eventAggregator;
            _sessionService = sessionService;

            // Create collection that will be used throughout.
            ItsSiteInfoCollection = new ObservableCollection<SiteInfo>();

            // Set up the commands used from the gui.
            ItsAddNewRoomCommand = new DelegateCommand(AddNewRoom);
            ItsSnapshotRoomCommand = new DelegateCommand<RoomViewModel>(SnapshotRoom);
            ItsCreateNewSiteCommand = new DelegateCommand(CreateSite);
            ItsSeeAllNetworksCommand = new DelegateCommand(SeeAllNetworks);
            ItsShowCreateSiteInSidebarCommand = new DelegateCommand(ShowCreateSiteFormInSidebar);
            ItsShowAddRoomInSidebarCommand = new DelegateCommand(ShowAddRoomFormInSidebarCommand);

            // flags
            ItsHasPrivilegesFlag = false;
            ItsReachedMaxNumberOfSitesFlag = false;
            ItsReachedMaxNumberOfRoomsFlag = false;
            ItsCanTakeSnapshotsFlag = false;
            ItsShowSnapshotsSidebarFlag = false;
            ItsSiteInfoAvailableFlag = false;
            ItsShowSiteListFlag = false;
            ItsSiteSelectedFlag = false;
            ItsHideSidebarFlag = false;
            ItsSiteHasRoomFlag = false;
            // Defaults to true, unlike the other flags.
            ItsSiteSnapshotAvailableFlag = true;

            ItsShowCreateSiteFlag = false;
            ItsShowAddRoomFlag = false;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// The collection of SiteInfo objects available to the user.
        /// </summary>
        public ObservableCollection<SiteInfo> ItsSiteInfoCollection { get; private set; }

        /// <summary>
        /// Plain auto-properties raise no notification, so the view does not see later changes to
        /// these flags.
        /// </summary>
        public bool ItsCanTakeSnapshotsFlag { get; set; }

        public bool ItsShowSiteListFlag { get; set; }
        public bool ItsSiteSelectedFlag { get; set; }
        public bool ItsSelectedSiteIsAllowedToChangeFlag { get; set; }


        /// <summary>
        /// Gets or sets the currently selected site name from the select room view.
        /// </summary>
        public SiteInfo ItsSelectedSiteInfo { get; set; }

        /// <summary>
        /// Gets or sets the site name chosen for the newly created site.
        /// </summary>
        public string ItsSelectedSsid { get; set; }

        /// <summary>
        /// flag indicating if create site form should be shown (only used when there are no sites yet)
        /// </summary>
        public bool ItsShowCreateSiteFlag
        {
            get { return _showCreateSiteFlag; }
            private set
            {
                // The notification only fires on a real change, but the check below runs on every
                // true assignment.
                if (value != _showCreateSiteFlag)
                {
                    _showCreateSiteFlag = value;
                    RaisePropertyChanged(nameof(ItsShowCreateSiteFlag));
                }
                // Create site and add room forms are mutually exclusive; showing one hides the
                // other. The recursion ends because assigning false does nothing further.
                if (value)
                {
                    ItsShowAddRoomFlag = false;
                }
            }
        }

        /// <summary>
        /// flag indicating it's time to show add room form (only used when there are sites)
        /// </summary>
        public bool ItsShowAddRoomFlag
        {
            get { return _showAddRoomFlag; }
            private set
            {
                if (value != _showAddRoomFlag)
                {
                    _showAddRoomFlag = value;
                    RaisePropertyChanged(nameof(ItsShowAddRoomFlag));
                }
                // Mirror of the rule in ItsShowCreateSiteFlag, keeping at most one form open.
                if (value)
                {
                    ItsShowCreateSiteFlag = false;
                }
            }
        }

        public string ItsSidebarHeader { get; private set; }

        public bool ItsHideSidebarFlag { get; set; }

        /// <summary>
        /// Indicates whether the currently selected site has at least one room.
        /// </summary>
        public bool ItsSiteHasRoomFlag { get; set; }

        /// <summary>
        /// The name to use when creating a new site.
        /// </summary>
        public string ItsNewSiteName { get; set; }

        /// <summary>
        /// Command to signal to create a new room for this site.
        /// </summary>
        public DelegateCommand ItsAddNewRoomCommand { get; private set; }

        /// <summary>
        /// Command to signal the application to create a snapshot.
        /// </summary>
        public DelegateCommand<RoomViewModel> ItsSnapshotRoomCommand { get; private set; }

        /// <summary>
        /// Command to signal creating a new site.
        /// </summary>
        public DelegateCommand ItsCreateNewSiteCommand { get; private set; }

        /// <summary>
        /// Command to open create form when in the sidebar above site / site info.
        /// </summary>
        public DelegateCommand ItsShowCreateSiteInSidebarCommand { get; private set; }

        /// <summary>
        /// Command to open the add room form when in the sidebar above site / site info.
        /// </summary>
        public DelegateCommand ItsShowAddRoomInSidebarCommand { get; private set; }

        /// <summary>
        /// Command to open the two dimensional network preview window.
        /// </summary>
        public DelegateCommand ItsSeeAllNetworksCommand { get; private set; }

        /// <summary>
        /// Name of the site currently in use.
        /// </summary>
        public string ItsSiteName { get; set; }

        /// <summary>
        /// The name for the new room
        /// </summary>
        public string ItsNewRoomName { get; set; }

        /// <summary>
        /// Indicates if the maximum number of sites has been reached for the account.
        /// </summary>
        public bool ItsReachedMaxNumberOfSitesFlag { get; set; }

        public bool ItsAddSiteVisibilityFlag { get; private set; }

        /// <summary>
        /// Indicates if the user account allows for unlimited number of rooms per site.
        /// </summary>
        public bool ItsAllowedUnlimitedNumberOfRoomsFlag { get; set; }

        /// <summary>
        /// Indicates if the maximum number of rooms has been reached for the current site.
        /// </summary>
        public bool ItsReachedMaxNumberOfRoomsFlag { get; set; }

        /// <summary>
        /// Indicates if the site information (max allocation, current number of sites/rooms, etc) is available
        /// </summary>
        public bool ItsSiteInfoAvailableFlag { get; set; }

        /// <summary>
        /// Gets or sets the number of rooms that can be created by the user for the current site.
        /// </summary>
        public int ItsRemainingRoomCount { get; set; }

        /// <summary>
        /// Gets or sets the url to direct the user for upgrading their account.
        /// </summary>
        public string ItsUpgradeUrl { get; set; }

        /// <summary>
        /// Gets or sets the url to direct the user to learn more about the snapshots functionality.
        /// </summary>
        public string ItsSnapshotsLearnMoreUrl { get; set; }

        /// <summary>
        /// Gets or sets the site's url to direct the user to learn more about the site.
        /// </summary>
        public string ItsSiteUrl { get; set; }

        public bool ItsShowSnapshotsSidebarFlag { get; set; }

        public CollectionViewSource ItsRoomCollectionViewSource { get; private set; }
        public CollectionViewSource ItsSiteInfoCollectionViewSource { get; private set; }
        #endregion

        #region Command Handlers
        /// <summary>
        /// Called when the user requests to create a snapshot for given room.
        /// </summary>
        /// <param name="roomToSnapshot">A RoomViewModel which represents a row in the rooms collection.</param>
        private async void SnapshotRoom(RoomViewModel roomToSnapshot)
        {
            // The flag is set before the awaits so the UI shows progress at once; it is cleared
            // whether or not either await throws, and being async void, exceptions are kept here.
            roomToSnapshot.ItsSnapshotTakingFlag = true;
            try
            {
                await _roomSnapshotService.TakeSnapshot();
                // The access point lists are refreshed only after the snapshot has finished, so they
                // reflect the new scan.
                await UpdateRoomSnapshotAccessPoints(roomToSnapshot);
            }
            catch (Exception)
            {
                // The snapshot could not be completed; the room is left ready for another attempt.
            }
            finally
            {
                roomToSnapshot.ItsSnapshotTakingFlag = false;
            }
        }
        #endregion

        #region Gui command handlers
        /// <summary>
        /// Opens the form for creating a new site from inside the sidebar.
        /// </summary>
        private void ShowCreateSiteFormInSidebar()
        {
            // Toggles, so a second click closes the form; opening it also closes the add room form
            // through the setter.
            ItsShowCreateSiteFlag = !ItsShowCreateSiteFlag;
            if (ItsShowCreateSiteFlag)
            {
                // The placeholder entry "Create a Site" is not copied as a name; any other chosen
                // SSID prefills the new site name.
                if(ItsSelectedSsid != null && ItsSelectedSsid.Equals("Create a Site") == false)
                    ItsNewSiteName = ItsSelectedSsid;
            }
        }

        /// <summary>
        /// Opens the dialog to preview the 2D network layout.
        /// </summary>
        private void SeeAllNetworks()
        {

        }
        #endregion

        #region Helpers

        /// <summary>
        /// Checks to see if any of the flags for controlling whether to hide "add new room" are true.
        /// </summary>
        /// <returns>Returns true if any flags used to show the view are set..</returns>
        public bool ShouldForceHideAddRoom()
        {
            // Add room is hidden when snapshots are not allowed, any limit is reached, or no site
            // is selected; every condition must be clear to show it.
            if (ItsCanTakeSnapshotsFlag == false ||
                ItsReachedMaxNumberOfSitesFlag ||
                ItsReachedMaxNumberOfRoomsFlag ||
                ItsSiteSelectedFlag == false)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks to see if any of the flags for controlling whether to hide "create new site" are true.
        /// </summary>
        /// <returns>Returns true if any flags used to show the view are set..</returns>
        public bool ShouldForceHideCreateSite()
        {
            // Unlike add room, create site is hidden once a site is selected, and the room limit
            // does not matter here.
            if (ItsCanTakeSnapshotsFlag == false ||
                ItsReachedMaxNumberOfSitesFlag ||
                IsSiteSelected())
            {
                return true;
            }
            return false;
        }

        #endregion
    }
}
