/*
 * Groups the app's fixed strings by concern in nested static classes: license keys, updater
 * identifiers, product names, registry key prefixes, an analytics key and feature names. The
 * top-level constants hold the title and server addresses. Every member is const, so its value is
 * copied into each compiled caller, and changing one means rebuilding every assembly that uses it.
 */
namespace RalnoVan.Monolith.Windows.Resources
{
    public static class ProMagicStrings
	{
		/// <summary>
		/// Internal, so these keys can be used only inside this assembly.
		/// </summary>
		internal static class LimeLm
		{
			public const string PUBLIC_RSA_KEY = "YOUR_LIMELM_VERSION_KEY";
			public const string PRODUCT_KEY = "YOUR_LIMELM_PRODUCT_KEY";
		}

		internal static class Magpie
		{
			public const string APP_GUID = "{CB60A6DE-2980-4B8F-BD38-B16B72C2FE2A}";
			public const string ID_ATTRIBUTE_NAME = "updateChannel";
		}

		public static class ApplicationInfo
		{
			public const string MONOSUITE_PRODUCT_NAME = "monosuite";
			public const string EXPERT_PRODUCT_NAME = "expert";
			public const string PLUS_PRODUCT_NAME = "inssiderplus";
			public const string PRO_PRODUCT_NAME = "inssiderpro";
			public const string FREE_PRODUCT_NAME = "inssiderlite";
			public const string RAMPART_HOME_PRODUCT_NAME = "ramparthome";
			public const string TONIC_PRODUCT_NAME = "tonic";
		}

        /// <summary>
        /// Both prefixes end in a backslash, so a subkey name joined to them needs no separator of
        /// its own.
        /// </summary>
        public static class Registry
		{
			public const string APP_LOCAL_MACHINE_REGISTRY_PREFIX = "SOFTWARE\\RalnoVan, LLC\\Tonic\\";
			public const string SHARED_LOCAL_MACHINE_REGISTRY_PREFIX = "SOFTWARE\\RalnoVan, LLC\\Shared\\";
			public const string OPT_IN_REGISTRY_SUFFIX = "{7E71424C-3376-4CCF-B305-AC74B9DB00BD}";
		}

        internal static class Amplitude
		{
			public const string PRO_AGENT_KEY = "YOUR_AMPLITUDE_API_KEY";
		}

        public static class Features
		{
			public const string SNAPSHOTS = "snapshots";
		}

		public const string APP_TITLE = "Tonic";

		public const string SPECIAL_UPDATE_URL = "https://link.vendor.example/tonic-appcast-tls";

		public const string UPGRADE_CTA_URL = "https://link.vendor.example/purchase-inssider-plus";

		public const string MANAGE_ACCOUNT_URL = "https://link.vendor.example/manage-account";

		/// <summary>
		/// The public URLs below repeat this host as literal text rather than building on this
		/// constant, so changing it alone leaves them on the old host.
		/// </summary>
		private const string PROD_ENV_SERVER_URL_BASE = "https://my.vendor.example";

		public const string AUTH_URL = "https://my.vendor.example/api/auth/login";

		public const string SERVER_API_URL_BASE = "https://my.vendor.example/api";

		public const string AUTH_LOGOUT_URL = "https://my.vendor.example/api/auth/logout";
	}
}
