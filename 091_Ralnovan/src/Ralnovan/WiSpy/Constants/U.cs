namespace RalnoVan.WiSpy.Constants
{
    /// <summary>
    /// Defaults and limits of the preset configs. Their values are not part of this code base:
    /// those passed to a PresetConfig parameter take that parameter's own default, a list index
    /// takes the first entry, the remaining limits stand at zero (no change), and the texts are
    /// opaque keys (their own names).
    /// </summary>
    public static class U
    {
        public const int DEFAULT_INDX_INTO_CONFIG_LIST = 0;
        public const byte DEFAULT_DWELL_TIME_10X_US = 0;
        public const byte DEFAULT_TAG = 1;
        public const byte DEFAULT_VTYPE = 0;
        public const bool DEFAULT_VTEMP_ADJ = true;

        public const int MAX_DWELL_TIME_X10_US_GEN_3 = 0;
        public const int MAX_DWELL_TIME_X_10_US_GEN_4_5_6 = 0;
        public const int DWELL_TIME_X_10_US_GEN_3_OVER_100KHZ = 0;
        public const int DWELL_TIME_X_10_US_GEN_3_OVER_MAX_KHZ_BANDWIDTH = 0;
        public const int MIN_KHZ_BANDWIDTH_TO_TRIGGER_CHANGE = 0;
        public const int MAX_KHZ_BANDWIDTH_TO_TRIGGER_DITHER_CHANGE = 0;

        public const float DEFAULT_2_GHZ_START_FREQ_MHZ = 0;
        public const float DEFAULT_2_GHZ_STOP_FREQ_MHZ = 0;
        public const float DEFAULT_2_GHZ_RBW_KHZ = 0;
        public const float DEFAULT_5_GHZ_START_FREQ_MHZ = 0;
        public const float DEFAULT_5_GHZ_STOP_FREQ_MHZ = 0;
        public const float DEFAULT_5_GHZ_RBW_KHZ = 0;

        public const string DEFAULT_2_GHZ_DESC = nameof(DEFAULT_2_GHZ_DESC);
        public const string DEFAULT_5_GHZ_DESC = nameof(DEFAULT_5_GHZ_DESC);
        public const string ID_FORMAT_FOR_SERIES_TWO_CALCULATED = nameof(ID_FORMAT_FOR_SERIES_TWO_CALCULATED);
        public const string NO_CONFIG_FOUND_FOR_DEVICE = nameof(NO_CONFIG_FOUND_FOR_DEVICE);
    }
}
