namespace RalnoVan.Model
{
    /// <summary>
    /// Keys of the session dictionaries a data store builds (one per stored session); the sweep
    /// data model reads a session back through them. The sweep store's SETTINGS columns bear the
    /// same names, those of a recording's own tables where the first upgrade steps name them.
    /// </summary>
    public static class SessionInfoColumnNames
    {
        public const string ID = "SETTINGS_ID";
        public const string NAME = "NAME";
        public const string TYPE = "type";
        public const string ADAPTER_TYPE = "DEVICE";
        public const string COUNTRY_CODE = "country_code";
        public const string DISPLAY_VISIBILITY = "display_visibility";
        public const string SUBMERGED = "submerged";
        public const string REFERENCE_LEVEL = "reference_level";
        public const string TOP_AMPLITUDE = "top_amplitude";
        public const string UUID = "uuid";
        public const string UUID_FROM_DEVICE_FM = "uuid_from_device_fm";
        public const string WSV_REVISION = "wsv_revision";
        public const string X8X = "x8x";
        public const string BASELINE_NOISE = "baseline_noise";
        public const string START_TIME = "start_time";
        public const string END_TIME = "end_time";
        public const string START_FREQUENCY = "STARTFREQUENCY";
        public const string STEP_SIZE = "step_size_hz";
        public const string READINGS_PER_SWEEP = "SWEEP_POINTS";
        public const string AMPLITUDE_OFFSET = "amplitude_offset_dbm";
        public const string AMPLITUDE_RESOLUTION = "amplitude_resolution_dbm";
        public const string MAX_RSSI = "max_rssi";
        public const string DATA_CEILING = "data_ceiling";
    }
}
