/*
 * Groups fixed strings and numbers shared across the application: an analytics key, product
 * identifiers, a community link, a cache send interval, registry paths and value names,
 * update-channel settings, user config keys, and server endpoint addresses. Nested static classes
 * act only as namespaces for related constants.
 */
namespace RalnoVan
{
    public static class MagicStrings
    {
        public class Amplitude
        {
            public const string API_KEY = "YOUR_AMPLITUDE_API_KEY";
        }
        public static class ApplicationInfo
        {
            public const string CHANALYZER_PRODUCT_NAME = "chanalyzer";
            public const string MONOSUITE_PRODUCT_NAME = "monosuite";
            public const string EXPERT_PRODUCT_NAME = "expert";
        }
        public static class Links
        {
            public const string COMMUNITY_LINK = "https://community.vendor.example/chanalyzer-community";
        }
        public static class Constant
        {
            /// <summary>
            /// 300000 milliseconds is five minutes.
            /// </summary>
            public const uint CACHE_SEND_INTERVAL_MSEC = 300000;
        }
        public static class Registry
        {
            /// <summary>
            /// A key path relative to the local machine hive; the trailing backslash lets a suffix
            /// or value name be appended directly. GetUpdateUrl passes it as the registry path.
            /// </summary>
            public const string LOCAL_MACHINE_REGISTRY_PREFIX = @"Software\Cyrobex, LLC\Chanalyzer\";
            public const string ENTERPRISE_REGISTRY_SUFFIX = "{3F71C8E9-F621-48BC-9C37-7F3606A0C5B5}";
            public const string OPT_IN_REGISTRY_SUFFIX = "{8841365A-88BF-4B30-BB28-860999566EA6}";
            public const string OPT_IN_REGISTRY_VALUE = "OptIn";
            public const string OPT_IN_EXAMINED_REGISTRY_VALUE = "RegistryExaminedForOptIn";
            public const string STORED_LICENSE_REGISTRY_SUFFIX = "{A0EF2DC2-7337-48FA-ADFB-5A133D694AFD}";
            public const string SHARED_LOCAL_MACHINE_REGISTRY_PREFIX = @"SOFTWARE\Cyrobex, LLC\Shared\";
        }

		/// <summary>
		/// GetUpdateUrl takes its registry key name from MagpieConstants, not from this class.
		/// </summary>
		public static class Magpie
		{
            public const string REGISTRY_URL_KEY = "{CB60A6DE-2980-4B8F-BD38-B16B72C2FE2A}";
            public const string SUBSCRIBED_CHANNEL_KEY = "UpdateChannel";
            /// <summary>
            /// Stable and beta update channels are told apart by these numbers: 1 and 2.
            /// </summary>
            public const int STABLE_CHANNEL_ID = 1;
            public const int BETA_CHANNEL_ID = 2;
        }

        public static class UserConfig
        {
            public const string OPTED_IN = "unilyticsLoggerCollectionEnabled";
            public const string OPTED_IN_IS_FRESH = "unilyticsLoggerCollectionValueIsFresh";
        }

        /// <summary>
        /// {0} is a composite format placeholder that must be filled through string.Format before
        /// the address is used.
        /// </summary>
        public const string SNAPSHOTS_SITE_BASE_URL = "https://my.vendor.example/snapshots/sites/{0}/visits";
        public const string SITE_DATA_URL = "https://castle.vendor.example/v1/sessions";
        public const string AUTH_URL = "https://my.vendor.example/api/auth/login";
        public const string SERVER_API_URL_BASE = "https://my.vendor.example/api";
    };
}
