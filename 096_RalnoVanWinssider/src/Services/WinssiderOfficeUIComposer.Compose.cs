using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.WiFiFrontend.Enums;
using RalnoVan.WiFiFrontend.ViewModels;

namespace RalnoVan.Winssider.Services
{
    // RalnoVan.MagicStrings (026) would be found first from inside RalnoVan.*; the region names are Winssider's.
    using MagicStrings = RalnoVan.Winssider.Resources.MagicStrings;

    public partial class WinssiderOfficeUIComposer
    {
        /// <summary>
        /// The shared app-state view model (one MEF instance), whose registration-waiting state a registered
        /// licence ends.
        /// </summary>
        [Import]
        private WiFiAppStateViewModel _itsWiFiAppStateViewModel;

        /// <summary>
        /// Set once the module has composed the UI, which it does only for a verified licence; until then an
        /// app-state change or a licence registration places nothing.
        /// </summary>
        private bool _isUIComposed;

        [ImportingConstructor]
        public WinssiderOfficeUIComposer(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Places the Office views into their MagicStrings regions, the help overlay on top; the networks
        /// table and the graph details follow the application state.
        /// </summary>
        protected override void SetUpAppSpecificViews()
        {
            _regionManager.SetUpView(MagicStrings.RegionNames.GROUP_TIMEGRAPH_CONTENT_REGION, _itsOfficeDataOverTimeView);
            _regionManager.SetUpView(MagicStrings.RegionNames.GROUP_TYPE_SELECTOR_CONTENT_REGION, _itsOfficeGroupTypeSelectorView);
            _regionManager.SetUpView(MagicStrings.RegionNames.GROUP_DETAILS_HEADER_CONTENT_REGION, _itsOfficeGroupDetailsHeaderView);
            _regionManager.SetUpView(MagicStrings.RegionNames.GROUP_MEMBERS_TABLE_CONTENT_REGION, _itsOfficeGroupMembersTableView);
            _regionManager.SetUpView(MagicStrings.RegionNames.GROUP_SUMMARY_CONTENT_REGION, _itsOfficeGroupSummaryView);
            _regionManager.SetUpView(MagicStrings.RegionNames.OFFICE_GROUP_DETAILS_LINK_SPEED_CONTENT_REGION, _itsOfficeGroupDetailsLinkSpeedView);
            _regionManager.SetUpView(MagicStrings.RegionNames.OFFICE_FILTER_SELECTORS_CONTENT_REGION, _itsOfficeFilterSelectorsView);
            _regionManager.SetUpView(MagicStrings.RegionNames.ALERTS_ICON_CONTENT_REGION, _itsOfficeAlertsIconView);
            _regionManager.SetUpView(MagicStrings.RegionNames.ALERTS_CONTENT_REGION, _itsOfficeAlertsView);
            _regionManager.SetUpView(MagicStrings.RegionNames.DATA_STATE_CONTROL_REGION, _itsDataStateControlView);
            _regionManager.SetUpView(MagicStrings.RegionNames.HELP_OVERLAY_CONTENT_REGION_NAME, _itsOfficeHelpOverlayView);

            _isUIComposed = true;
            ApplicationStateContentInitialize(_itsWiFiAppStateViewModel.ItsState);
        }

        /// <summary>
        /// Once the UI is composed and the program is in its normal (data) state, places the ungrouped networks
        /// table with its Office view model and the graphs, each only once.
        /// </summary>
        private void ApplicationStateContentInitialize(WiFiAppStateType state)
        {
            if (!_isUIComposed || state != WiFiAppStateType.Normal)
                return;

            if (!_isNetworksTableViewSet)
            {
                _itsGroupTableView.DataContext = _itsOfficeGroupTableViewModel;
                _regionManager.SetUpView(MagicStrings.RegionNames.GROUP_TABLE_CONTENT_REGION, _itsGroupTableView);
                _isNetworksTableViewSet = true;
            }

            if (!_isGraphDetailsViewSet)
            {
                _regionManager.SetUpView(MagicStrings.RegionNames.GRAPHS_CONTENT_REGION, _itsOfficeGraphsView);
                _isGraphDetailsViewSet = true;
            }
        }

        /// <summary>
        /// A registered licence ends the registration-waiting state of a composed UI; it composes nothing
        /// itself (the module composes only after its licence check).
        /// </summary>
        private void SetLicenseToOfficeApplication()
        {
            if (_isUIComposed && _itsWiFiAppStateViewModel.ItsState == WiFiAppStateType.AwaitingRegistration)
            {
                _itsWiFiAppStateViewModel.ResetToDefaultState();
            }
        }
    }
}
