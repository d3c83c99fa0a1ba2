namespace RalnoVan.NetworksPresenter.Office.Windows.Resources
{
    /// <summary>
    /// Class for Magic Strings in the NetworksPresenter.Office.Windows assembly.
    /// </summary>
    public static class OfficeNetworksPresenterMagicStrings
    {
        /// <summary>
        /// Names of the report control regions.
        /// </summary>
        public static class RegionNames
        {
            /// <summary>
            /// The name of the Channel Networks Table region.
            /// </summary>
            public const string CHANNEL_NETWORKS_TABLE_REPORT_CONTROL_REGION = "ChannelNetworksTableReportControlRegion";

            /// <summary>
            /// The name of the Channel Table region.
            /// </summary>
            public const string CHANNELS_TABLE_REPORT_CONTROL_REGION = "ChannelsTableReportControlRegion";

            /// <summary>
            /// The name of the Channel Summary region.
            /// </summary>
            public const string CHANNELS_SUMMARY_REPORT_CONTROL_REGION = "ChannelSummaryReportControlRegion";

            /// <summary>
            /// The name of the DataOverTime region.
            /// </summary>
            public const string DATA_OVER_TIME_REPORT_CONTROL_REGION = "DataOverTimeReportControlRegion";

            /// <summary>
            /// The name of the FiveGhz region.
            /// </summary>
            public const string FIVE_GHZ_REPORT_CONTROL_REGION = "FiveGhzReportControlRegion";

            /// <summary>
            /// The name of the TwoGhz region.
            /// </summary>
            public const string TWO_GHZ_REPORT_CONTROL_REGION = "TwoGhzReportControlRegion";

            /// <summary>
            /// The name of the Group Members Table region.
            /// </summary>
            public const string GROUP_MEMBERS_TABLE_REPORT_CONTROL_REGION = "GroupMembersTableReportControlRegion";

            /// <summary>
            /// The name of the Group Summary region.
            /// </summary>
            public const string GROUP_SUMMARY_REPORT_CONTROL_REGION = "GroupSummaryReportControlRegion";

            /// <summary>
            /// The name of the Group Section of the Group Table region.
            /// </summary>
            public const string GROUP_TABLE_REPORT_CONTROL_REGION = "GroupTableReportControlRegion";

            /// <summary>
            /// The name of the UtilOverTime region.
            /// </summary>
            public const string UTIL_OVER_TIME_REPORT_CONTROL_REGION = "UtilOverTimeReportControlRegion";
        }
    }
}
