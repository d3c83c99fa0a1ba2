/*
 * Gathers the string literals the program uses as settings keys, log file name prefixes and
 * timeframe menu labels in one place, grouped into nested static classes so callers write
 * InssiderMagicStrings.SettingsKey.X and similar.
 */
namespace RalnoVan.Inssider.Resources
{
    public class InssiderMagicStrings
    {
        /// <summary>
        /// These two prefixes are static fields rather than const, so their values are read at run
        /// time and can be reassigned, whereas each const below is copied into calling code when it
        /// compiles and a changed value needs those callers rebuilt.
        /// </summary>
        public static string EXCEPTION_LOG_FILE_NAME_PREFIX = "exception";
        public static string TRACE_LOG_FILE_NAME_PREFIX = "log";

        public static class SettingsKey
        {
            /// <summary>
            /// Each value here is the literal key text itself; renaming a constant is harmless, but
            /// editing its string changes the key that every caller uses.
            /// </summary>
            public const string APPLICATION_TIMESPAN_SECONDS = "applicationTimeSpanSeconds";
            public const string APPLICATION_FIRST_RUN = "firstRunFlag";

            /// <summary>
            /// The density processor and waterfall keys are PascalCase while the others are
            /// camelCase; match the exact text when adding or reading keys.
            /// </summary>
            public const string FIVE_GHZ_DENSITY_PROCESSOR = "FiveGhzDensityProcessor";
            public const string TWO_GHZ_DENSITY_PROCESSOR = "TwoGhzDensityProcessor";
            public const string SIX_GHZ_DENSITY_PROCESSOR = "SixGhzDensityProcessor";

            public const string FIVE_GHZ_WATERFALL_CONTROLLER = "FiveGhzWaterfallController";
            public const string TWO_GHZ_WATERFALL_CONTROLLER = "TwoGhzWaterfallController";
            public const string SIX_GHZ_WATERFALL_CONTROLLER = "SixGhzWaterfallController";

            public const string DARK_MODE_FLAG = "darkModeFlag";
            public const string LAN_DISCOVERY_FLAG = "lanDiscoveryFlag";
            public const string LAUNCH_AS_ADMIN_FLAG = "launchAsAdmin";

            public const string PRIMARY_SIGNAL_THRESHOLD_SETTING_KEY = "primarySignalThreshold";
            public const string SECONDARY_SIGNAL_THRESHOLD_SETTING_KEY = "secondarySignalThreshold";
            public const string CHANNEL_AIRTIME_THRESHOLD_SETTING_KEY = "channelAirtimeThreshold";
            public const string NON_ESSID_AIRTIME_THRESHOLD_SETTING_KEY = "nonEssidAirtimeThreshold";
            public const string RETRY_THRESHOLD_SETTING_KEY = "retryThreshold";
            public const string RECENT_FILES_SETTING_KEY = "recentFilesPathList";
            public const string CHANNEL_PAGE_GRID_DIMENSIONS_KEY = "channelPageGridDimensions";
            public const string CURRENT_IGNORED_CHANNELS_SETTING_KEY = "currentIgnoredChannels";
            public const string CURRENT_SELECTED_CHANNELS_SETTING_KEY = "currentSelectedChannels";
            public const string SELECTED_REGION_SETTING_KEY = "selectedRegion";
        }

        public static class TimeframeMenuDisplayText
        {
            /// <summary>
            /// These labels are fixed English literals and do not go through any localizer.
            /// </summary>
            public const string TIME_FRAME_DISPLAY_TEXT_30_SEC = "30 seconds";
            public const string TIME_FRAME_DISPLAY_TEXT_1_MIN = "1 minute";
            public const string TIME_FRAME_DISPLAY_TEXT_2_MIN = "2 minutes";
            public const string TIME_FRAME_DISPLAY_TEXT_5_MIN = "5 minutes";
            public const string TIME_FRAME_DISPLAY_TEXT_10_MIN = "10 minutes";
        }
    }
}
