namespace RalnoVan.Technician.Services
{
    /// <summary>
    /// Setting keys and payload keys of the live technician data.
    /// </summary>
    internal static class MagicStrings
    {
        public const string TechAnalyticsApiKeySettingsKey = "TechAnalyticsApiKey";
        public const string TechAnalyticsApiSecretSettingsKey = "TechAnalyticsApiSecret";

        public const string JsonLivePayloadTechIdKey = "tech_id";
        public const string JsonLivePayloadCustomerIdKey = "cust_id";
        public const string TechDatasetKey = "data";

        public const string TechStreamLocationKey = "location";
        public const string TechStreamStartTimeKey = "start_time";
        public const string TechStreamTimeTrackerKey = "test_duration";
        public const string TechStreamApiKeyKey = "api_key";
        public const string TechStreamApiSecretKey = "api_secret";
    }
}
