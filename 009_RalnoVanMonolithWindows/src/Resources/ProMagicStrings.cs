/*
 * Collects the app's fixed strings in nested static classes: window title, web endpoints, product
 * and feature identifiers, registry key paths, and identifiers for the update, analytics and
 * licensing libraries. All are const, so the compiler copies each value into every assembly that
 * uses it, and changing one means rebuilding those assemblies too.
 */
using RalnoVan.Infrastructure;

namespace RalnoVan.Monolith.Windows.Resources
{
    public static class ProMagicStrings
    {
        #region Constants

        public const string APP_TITLE = @"Chanalyzer";

        public const string SPECIAL_UPDATE_URL = @"https://links.example/tonic-appcast-tls";

        private const string ROOT_SERVICE_URL = @"https://portal.example";

        public const string UPGRADE_CTA_URL = @"https://links.example/purchase-inssider-plus"; // Take user to Inssider+ or monosuite upsell page

        public const string MANAGE_ACCOUNT_URL = @"https://links.example/manage-account";

        /// <summary>
        /// These share ROOT_SERVICE_URL's host but are written out in full, so a host change has to
        /// be made in each of them.
        /// </summary>
        public const string AUTH_URL = @"https://portal.example/api/auth/login";
        public const string SERVER_API_URL_BASE = @"https://portal.example/api";
        public const string AUTH_LOGOUT_URL = @"https://portal.example/api/auth/logout";

        public static class Features
        {
            public const string SNAPSHOTS = @"snapshots";
        }

        public static class ApplicationInfo
        {
            /// <summary>
            /// Lowercase identifiers without spaces; a plain == against them is ordinal and
            /// case-sensitive.
            /// </summary>
            public const string MONOSUITE_PRODUCT_NAME = @"monosuite";

            public const string EXPERT_PRODUCT_NAME = @"expert";

            public const string PLUS_PRODUCT_NAME = @"inssiderplus";

            public const string PRO_PRODUCT_NAME = @"inssiderpro";

            public const string FREE_PRODUCT_NAME = @"inssiderlite";

            public const string RAMPART_HOME_PRODUCT_NAME = @"ramparthome";

            public const string TONIC_PRODUCT_NAME = @"tonic";
        }

        public static class Registry
        {
            /// <summary>
            /// Both prefixes end in a backslash, so a subkey name or OPT_IN_REGISTRY_SUFFIX can be
            /// appended directly. For example, the shared prefix plus the suffix gives a path
            /// ending in \Shared\ followed by the braced GUID.
            /// </summary>
            public const string APP_LOCAL_MACHINE_REGISTRY_PREFIX = @"SOFTWARE\RalnoVan, LLC\Chanalyzer 6\"; // Registry folder for HKLM settings
            public const string SHARED_LOCAL_MACHINE_REGISTRY_PREFIX = @"SOFTWARE\RalnoVan, LLC\Shared\"; // Registry folder for HKLM settings
            public const string OPT_IN_REGISTRY_SUFFIX = "{7E71424C-3376-4CCF-B305-AC74B9DB00BD}";
        }

        /// <summary>
        /// Internal, unlike the public groups above, so only this assembly can read these values.
        /// </summary>
        internal static class Magpie
        {
            public const string AppId = @"<MAGPIE_APP_ID>";

            public const string UpdateChannel = @"updateChannel";
        }

        internal static class Amplitude
        {
            public const string ApiKey = @"<AMPLITUDE_API_KEY>";
        }

        internal static class LimeLm
        {
            public const string PublicKey = @"<LIMELM_PUBLIC_KEY>";
            public const string LicenseKey = @"<LIMELM_LICENSE_KEY>";
        }

        #endregion
    }
}
