/*
 * Prism region names kept in one place, so C# code that adds views to regions and XAML that
 * declares them use the same strings. These are const fields, which the compiler copies into every
 * assembly that reads them, so a changed value takes effect there only after that assembly is
 * rebuilt.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Inssider.Networks;
using RalnoVan.NetworksPresenter.Windows.Views;
using RalnoVan.Winssider.Converters;
using RalnoVan.Winssider.ViewModels;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.NDIS;
using RalnoVan.WiFi.PAL;
using RalnoVan.WiFi.Primitives;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace RalnoVan.Winssider.Resources
{
    public static class MagicStrings
    {
#region Region names
        public static class RegionNames
        {
            #region ContentRegions
            
            /// <summary>
            /// Each value must equal the RegionName given to a host control in XAML, because Prism
            /// finds regions by this exact string.
            /// </summary>
            public const string APPLICATION_STATE_CONTENT_REGION = "ApplicationStateContentRegion";
            public const string APPLICATION_STATE_FULL_CONTENT_REGION = "ApplicationStateFullContentRegion";
            /// <summary>
            /// The value is HelpOverlayRegion, without the word Content, so XAML must use that
            /// exact text.
            /// </summary>
            public const string HELP_OVERLAY_CONTENT_REGION_NAME = "HelpOverlayRegion";

            #region Scanner

            /// <summary>
            /// Every value in RegionNames is distinct; two constants sharing one value would
            /// address the same region.
            /// </summary>
            public const string GROUP_TYPE_SELECTOR_CONTENT_REGION = "GroupTypeSelectorContentRegion";
            public const string GROUP_TIMEGRAPH_CONTENT_REGION = "GroupTimegraphContentRegion";
            public const string GROUP_MEMBERS_TABLE_CONTENT_REGION = "GroupMembersTableContentRegion";
            public const string GROUP_SUMMARY_CONTENT_REGION = "GroupSummaryContentRegion";
            public const string GROUP_TABLE_CONTENT_REGION = "GroupTableContentRegion";
            public const string GROUP_DETAILS_HEADER_CONTENT_REGION = "GroupDetailsHeaderContentRegion";
            public const string OFFICE_GROUP_DETAILS_LINK_SPEED_CONTENT_REGION = "OfficeGroupDetailsLinkSpeedContentRegion";

            #endregion

            public const string ALERTS_ICON_CONTENT_REGION = "AlertsIconContentRegion";
            public const string ALERTS_CONTENT_REGION = "AlertsContentRegion";

            #region Analyzer

            public const string GRAPHS_CONTENT_REGION = "GraphsContentRegion";
            public const string FILTER_SELECTORS_CONTENT_REGION = "FilterSelectorsContentRegion";
            public const string FILTER_TABS_CONTENT_REGION = "FilterTabsContentRegion";
            /// <summary>
            /// OfficeFilterSelectorsContentRegion is a separate region from
            /// FilterSelectorsContentRegion, not an alias of it.
            /// </summary>
            public const string OFFICE_FILTER_SELECTORS_CONTENT_REGION = "OfficeFilterSelectorsContentRegion";

            #endregion

            public const string DATA_STATE_CONTROL_REGION = "DataStateControlRegion";

            #endregion
        }
#endregion
    }
}
