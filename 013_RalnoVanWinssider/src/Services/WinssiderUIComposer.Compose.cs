using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.Winssider.Resources;

namespace RalnoVan.Winssider.Services
{
    // RalnoVan.MagicStrings (026) would be found first from inside RalnoVan.*; the region names are Winssider's.
    using MagicStrings = RalnoVan.Winssider.Resources.MagicStrings;

    public partial class WinssiderUIComposer
    {
        /// <summary>
        /// Joins the group table to its view model only; no view is placed here, since MEF calls this
        /// before the module's licence check.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _groupTableView.DataContext = _groupTableViewModel;
        }

        /// <summary>
        /// Places Winssider's analyzer and scanner views into their regions, the help overlay on top, and hangs the
        /// View menu's grouping and band items.
        /// </summary>
        protected override void SetUpAppSpecificViews()
        {
            _regionManager.SetUpView(MagicStrings.RegionNames.GRAPHS_CONTENT_REGION, _graphView);
            _regionManager.SetUpView(MagicStrings.RegionNames.GROUP_TIMEGRAPH_CONTENT_REGION, _dataOverTimeView);

            _regionManager.SetUpView(MagicStrings.RegionNames.GROUP_TABLE_CONTENT_REGION, _groupTableView);
            _regionManager.SetUpView(MagicStrings.RegionNames.GROUP_TYPE_SELECTOR_CONTENT_REGION, _groupTypeSelectorView);
            _regionManager.SetUpView(MagicStrings.RegionNames.GROUP_DETAILS_HEADER_CONTENT_REGION, _groupDetailsHeaderView);
            _regionManager.SetUpView(MagicStrings.RegionNames.GROUP_MEMBERS_TABLE_CONTENT_REGION, _groupMembersTableView);
            _regionManager.SetUpView(MagicStrings.RegionNames.GROUP_SUMMARY_CONTENT_REGION, _groupSummaryView);

            _regionManager.SetUpView(MagicStrings.RegionNames.HELP_OVERLAY_CONTENT_REGION_NAME, _helpOverlayView);

            _radioGroupsMenuLoaderService.Load();
        }
    }
}
