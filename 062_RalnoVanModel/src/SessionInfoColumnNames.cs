namespace RalnoVan.Model
{
    /// <summary>
    /// Keys of the session dictionaries a data store builds (one per stored session); the sweep
    /// data model reads a session back through them.
    /// </summary>
    public static class SessionInfoColumnNames
    {
        public const string ID = "id";
        public const string NAME = "name";
        public const string TYPE = "type";
        public const string ADAPTER_TYPE = "adapter_type";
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
    }
}
