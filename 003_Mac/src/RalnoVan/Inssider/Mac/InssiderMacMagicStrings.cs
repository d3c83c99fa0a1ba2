/*
 * Holds compile-time string constants for the Mac app: web endpoints, application and product
 * names, and report section tags, grouped in nested static classes. Because these are const, the
 * values are copied into any code that uses them when that code is compiled, so changing one here
 * also requires rebuilding that code.
 */
namespace RalnoVan.Inssider.Mac
{
    public class InssiderMacMagicStrings
    {
        #region Url Setup
        /// <summary>
        /// AUTH_URL begins with SERVER_URL_BASE but is written out in full rather than built from
        /// it, so a change of host must edit both.
        /// </summary>
        public const string AUTH_URL = "https://my.vendor.example/api/auth/login";
        public const string SERVER_URL_BASE = "https://my.vendor.example/api";
        public const string CTA_URL = "https://links.example/purchase-inssider-plus";
        public const string MANAGE_ACCOUNT_PLUS_URL = "https://links.example/manage";
        public const string MANAGE_ACCOUNT_PLUS_URL_NO_ID = "https://links.example/home";
        /// <summary>
        /// Holds the same text as CTA_URL but is a separate constant, so editing one leaves the
        /// other unchanged.
        /// </summary>
        public const string MANAGE_ACCOUNT_LITE_URL = "https://links.example/purchase-inssider-plus";
        #endregion
        public static class ApplicationInfo
        {
            public const string BASE_APPLICATION_NAME = "inSSIDer";
            public const string APPLICATION_NAME = "inSSIDer Beta with RalnoVan Plus";
            public const string FREE_APPLICATION_NAME = "inSSIDer Beta";
            public const string SUBSCRIPTION_PRODUCT_NAME = "inssiderplus";
            public const string FREE_PRODUCT_NAME = "inssiderlite";
        }

        public static class ReportTags
        {
            public const string MAIN_TABLE = "table-main";
            public const string MEMBERS_TABLE = "table-details";
            public const string OVER_TIME = "graphs-over-time";
            public const string TWO_GHZ_SPECTRUM = "graphs-frequency-two-ghz";
            public const string FIVE_GHZ_SPECTRUM = "graphs-frequency-five-ghz";
            public const string SUMMARY = "summary";
        }
    }
}
