/*
 * Central names for the Prism regions that the shell and views are composed into. Composers such
 * as UIComposer and WinssiderOfficeUIComposer refer to a region by one of these constants rather
 * than by a literal.
 */
namespace RalnoVan.Winssider.Resources
{
    public static class MagicStrings
    {
        /// <summary>
        /// A region is matched by its exact string. If a value changes, it must also change
        /// wherever the region is declared in XAML, or the two sides stop matching.
        /// </summary>
        public static class RegionNames
        {
            public const string APPLICATION_STATE_CONTENT_REGION = "ApplicationStateContentRegion";
            public const string APPLICATION_STATE_FULL_CONTENT_REGION = "ApplicationStateFullContentRegion";
            /// <summary>
            /// Unlike its neighbours, this value doesn't end in ContentRegion, so search for it by
            /// its value, not by a pattern in the name.
            /// </summary>
            public const string HELP_OVERLAY_CONTENT_REGION_NAME = "HelpOverlayRegion";
            public const string GROUP_TYPE_SELECTOR_CONTENT_REGION = "GroupTypeSelectorContentRegion";
            public const string GROUP_TIMEGRAPH_CONTENT_REGION = "GroupTimegraphContentRegion";
            public const string GROUP_MEMBERS_TABLE_CONTENT_REGION = "GroupMembersTableContentRegion";
            public const string GROUP_SUMMARY_CONTENT_REGION = "GroupSummaryContentRegion";
            public const string GROUP_TABLE_CONTENT_REGION = "GroupTableContentRegion";
            public const string GROUP_DETAILS_HEADER_CONTENT_REGION = "GroupDetailsHeaderContentRegion";
            public const string OFFICE_GROUP_DETAILS_LINK_SPEED_CONTENT_REGION =
                "OfficeGroupDetailsLinkSpeedContentRegion";
            public const string ALERTS_ICON_CONTENT_REGION = "AlertsIconContentRegion";
            public const string ALERTS_CONTENT_REGION = "AlertsContentRegion";
            public const string GRAPHS_CONTENT_REGION = "GraphsContentRegion";
            public const string FILTER_SELECTORS_CONTENT_REGION = "FilterSelectorsContentRegion";
            public const string FILTER_TABS_CONTENT_REGION = "FilterTabsContentRegion";
            public const string OFFICE_FILTER_SELECTORS_CONTENT_REGION = "OfficeFilterSelectorsContentRegion";
            public const string DATA_STATE_CONTROL_REGION = "DataStateControlRegion";
        }

    }
}
