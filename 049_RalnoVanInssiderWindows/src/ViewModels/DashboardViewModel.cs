/*
 * Holds the dashboard's current view type and the grid layout that goes with it. The constructor
 * sets up the restart command, builds two layouts (comfortable and compact, the compact one
 * optionally restored from the "channelPageGridDimensions" setting) and then subscribes to the
 * event aggregator. Each ViewTypeSelectedEvent updates the view type, points the current layout at
 * the compact object for Channels or the comfortable one otherwise, and then notifies
 * ItsViewTypeChangedEventHandler listeners. On ApplicationShuttingDownEvent the compact layout is
 * written back to the same setting.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Inssider.Windows.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Extensions;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    /// <summary>
    /// Exported under its concrete type, so MEF consumers import DashboardViewModel itself.
    /// </summary>
    [Export(typeof(DashboardViewModel))]
    public class DashboardViewModel : NotificationObject
    {
        #region itsFields

        protected readonly IEventAggregator _eventAggregator;
        private readonly IAdministratorService _administratorService;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private ViewType _itsViewType;
        private bool _itsShowRestartAsAdminModeFlag;
        private bool _itsInOnboardingModeFlag;
        private bool _itsHorizontalGridSplitterVisibilityFlag;
        /// <summary>
        /// Refers to one of the two layout objects below rather than a copy, and stays null until
        /// the first view type selection.
        /// </summary>
        private DashboardGridDimensions _itsCurrentGridDimensions;
        /// <summary>
        /// Layout used for every view other than Channels; it is built from fixed values and is
        /// never saved or restored.
        /// </summary>
        private DashboardGridDimensions _itsComfortableGridDimensions;
        private DelegateCommand _itsRestartAsAdminCommand;
        /// <summary>
        /// Layout used for the Channels view, and the only one persisted across runs.
        /// </summary>
        private DashboardGridDimensions _compactGridDimensions;
        #endregion

        #region public properties
        public bool ItsHorizontalGridSplitterVisibilityFlag
        {
            get => _itsHorizontalGridSplitterVisibilityFlag;
            set
            {
                // Equal values return early, so no PropertyChanged is raised when nothing changed;
                // the other notifying setters follow the same rule.
                if (_itsHorizontalGridSplitterVisibilityFlag == value) return;
                _itsHorizontalGridSplitterVisibilityFlag = value;
                RaisePropertyChanged(() => ItsHorizontalGridSplitterVisibilityFlag);
            }
        }

        public ViewType ItsViewType
        {
            get => _itsViewType; set
            {
                if (value == _itsViewType) return;
                _itsViewType = value;
                RaisePropertyChanged(() => ItsViewType);
            }
        }

        /// <summary>
        /// Raised after ItsViewType and ItsCurrentGridDimensions are updated, and passes the
        /// ViewTypeSelectedEventArgs through as its args.
        /// </summary>
        public event EventHandler ItsViewTypeChangedEventHandler;

        public bool ItsShowRestartAsAdminModeFlag
        {
            get => _itsShowRestartAsAdminModeFlag;
            // Assigned once during construction from the administrator check.
            set => _itsShowRestartAsAdminModeFlag = value;
        }

        public bool ItsInOnboardingModeFlag
        {
            get => _itsInOnboardingModeFlag;
            set
            {
                if (value == _itsInOnboardingModeFlag) return;
                _itsInOnboardingModeFlag = value;
                RaisePropertyChanged(() => ItsInOnboardingModeFlag);
            }
        }

        public DelegateCommand ItsRestartAsAdminCommand
        {
            get => _itsRestartAsAdminCommand;
            private set => _itsRestartAsAdminCommand = value;
        }

        public DashboardGridDimensions ItsCurrentGridDimensions
        {
            get => _itsCurrentGridDimensions;
            private set => _itsCurrentGridDimensions = value;
        }

        #endregion
        #region constructors

        [ImportingConstructor]
        public DashboardViewModel(IEventAggregator eventAggregator, IAdministratorService administratorService, IAppSettingsAccessor appSettingsAccessor)
        {
            _eventAggregator = eventAggregator;
            _administratorService = administratorService;
            _appSettingsAccessor = appSettingsAccessor;
            // Both layouts are built before the subscriptions exist, so OnViewTypeSelected always
            // finds them in place.
            InitializeCommands();
            SetupEventHandlers();
        }

        #endregion
        #region private methods
        private void InitializeCommands()
        {
            ItsViewType = ViewType.Dashboard;
            // Calls the administrator service's RestartAsAdmin each time the command runs.
            ItsRestartAsAdminCommand = new DelegateCommand(() => _administratorService.RestartAsAdmin());
            InitializeGridDimensions();
            //Determine if we should show the "restart as admin" link that prompts the user to restart Inssider as admin
            ItsShowRestartAsAdminModeFlag = !_administratorService.IsRunningAsAdministrator();
        }

        private void InitializeGridDimensions()
        {
            // Comfortable uses content column 2.0 against time-graphs column 1.0, and primary row
            // 1.0 against network-graphs row 3.0; the compact defaults below are 3.0/1.0 and
            // 1.0/1.0.
            _itsComfortableGridDimensions = new DashboardGridDimensions { ItsViewContentColumnWidth = 2.0, ItsTimeGraphsColumnWidth = 1.0, ItsPrimaryContentRowHeight = 1.0, ItsNetworkGraphsRowHeight = 3.0 };
            _compactGridDimensions = new DashboardGridDimensions { ItsViewContentColumnWidth = 3.0, ItsTimeGraphsColumnWidth = 1.0, ItsPrimaryContentRowHeight = 1.0, ItsNetworkGraphsRowHeight = 1.0 };
            // Restore saved channel page columns widths
            var pageWidths = _appSettingsAccessor.ReadDefaultSetting<DashboardGridDimensions>("channelPageGridDimensions");
            // With no saved setting the compact defaults stay as they are.
            if (pageWidths == null) return;
            // All four saved values overwrite the compact defaults in the existing object; for
            // example, a saved content width of 2.5 replaces 3.0.
            _compactGridDimensions.ItsViewContentColumnWidth = pageWidths.ItsViewContentColumnWidth;
            _compactGridDimensions.ItsPrimaryContentRowHeight = pageWidths.ItsPrimaryContentRowHeight;
            _compactGridDimensions.ItsTimeGraphsColumnWidth = pageWidths.ItsTimeGraphsColumnWidth;
            _compactGridDimensions.ItsNetworkGraphsRowHeight = pageWidths.ItsNetworkGraphsRowHeight;
        }

        private void SetupEventHandlers()
        {
            _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Subscribe(OnViewTypeSelected);
            _eventAggregator.GetEvent<ApplicationShuttingDownEvent>().Subscribe(OnAppShutDown);
        }

        //Called to save channel page grid dimensions when closing the app. This way the app will open with the same widths the user was using when they closed the app
        private void OnAppShutDown(EventArgs args)
        {
            // Writes the compact object. While Channels is shown, ItsCurrentGridDimensions refers
            // to this same object, so edits made through it are what get saved.
            _appSettingsAccessor.WriteDefaultSetting("channelPageGridDimensions", _compactGridDimensions);
        }

        private void OnViewTypeSelected(ViewTypeSelectedEventArgs e)
        {
            var viewType = e.ItsViewType;
            ItsViewType = viewType;
            // Channels gets the compact layout; every other view type, including Dashboard, gets
            // the comfortable one.
            ItsCurrentGridDimensions = ItsViewType == ViewType.Channels ? _compactGridDimensions : _itsComfortableGridDimensions;
            // Listeners run after the layout switch, so they read the new
            // ItsCurrentGridDimensions.
            if (ItsViewTypeChangedEventHandler != null) ItsViewTypeChangedEventHandler(this, e);
        }

        #endregion
    }
}
