using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Inssider.Events;
using RalnoVan.WiFi.Enums;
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
        /// Joins the group members and summary views to their view models and places the Office views into
        /// their MagicStrings regions, the help overlay on top; the networks table and the graph details follow
        /// the application state, the table and details views the grouping.
        /// </summary>
        protected override void SetUpAppSpecificViews()
        {
            _itsOfficeGroupMembersTableView.DataContext = _itsOfficeGroupMembersTableViewModel;
            _itsOfficeGroupSummaryView.DataContext = _itsOfficeGroupSummaryViewModel;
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
            _eventAggregator.GetEvent<GroupTypeSelectedEvent>().Subscribe(info => ShowGroupTypeViews(info.ItsGroupType), ThreadOption.UIThread, true);
        }

        /// <summary>
        /// Once the networks table is placed, the channel grouping shows the channel views where the group views
        /// stand (the channels table for the networks table, the channel's networks and summary for the group's
        /// members and summary, the utilization over time for the signal over time); any other grouping shows the
        /// group views.
        /// </summary>
        private void ShowGroupTypeViews(GroupType groupType)
        {
            if (!_isNetworksTableViewSet)
                return;

            bool channels = groupType == GroupType.Channels;
            ShowInRegion(MagicStrings.RegionNames.GROUP_TABLE_CONTENT_REGION, channels ? (FrameworkElement)_itsChannelsTableView : _itsGroupTableView);
            ShowInRegion(MagicStrings.RegionNames.GROUP_MEMBERS_TABLE_CONTENT_REGION, channels ? (FrameworkElement)_itsChannelNetworksTableView : _itsOfficeGroupMembersTableView);
            ShowInRegion(MagicStrings.RegionNames.GROUP_SUMMARY_CONTENT_REGION, channels ? (FrameworkElement)_itsChannelSummaryView : _itsOfficeGroupSummaryView);
            ShowInRegion(MagicStrings.RegionNames.GROUP_TIMEGRAPH_CONTENT_REGION, channels ? (FrameworkElement)_itsUtilizationDataOverTimeView : _itsOfficeDataOverTimeView);
        }

        private void ShowInRegion(string regionName, FrameworkElement view)
        {
            _regionManager.SetUpView(regionName, view);
            _regionManager.Regions[regionName].Activate(view);
        }

        /// <summary>
        /// Once the UI is composed and the program is in its normal (data) state, places the ungrouped networks
        /// table with its Office view model (then the views of the grouping) and the graphs, each only once.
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
                ShowGroupTypeViews(_itsSelectedGroupTypeSynchronizer.ItsSelectedGroupType);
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
