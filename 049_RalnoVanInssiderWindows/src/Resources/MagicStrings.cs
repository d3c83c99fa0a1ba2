/*
 * Gathers shared constants in nested static classes: region names, icon characters, banner
 * priorities, web addresses and onboarding invoker labels. Because each is a const, its value is
 * copied into every assembly that reads it, so changing one needs those callers rebuilt.
 */
namespace RalnoVan.Inssider.Windows.Resources
{
	public static class MagicStrings
	{
		public const string SUBSCRIPTION_REQUIRES = "SubscriptionRequires";

		public const string LEARN_MORE = "Learn More";

		public static class AuthURL
		{
			public const string AUTH_LOGOUT_URL = "https://my.vendor.example/api/auth/logout";
		}

		/// <summary>
		/// Region names used throughout the application
		/// </summary>
		public static class RegionNames
		{
			/// <summary>
			/// Region names are matched as plain strings, so a view and whatever looks up its
			/// region must use the same value exactly.
			/// </summary>
			public const string APPLICATION_STATE_FULL_CONTENT_REGION = "ApplicationStateFullContentRegion";

			public const string VIEW_CONTENT_REGION = "ViewContentRegion";

			public const string PRIMARY_CONTENT_REGION = "PrimaryContentRegion";

			public const string NETWORK_GRAPHS_REGION = "NetworkGraphsRegion";

			public const string TIME_GRAPHS_REGION = "TimeGraphsRegion";

			public const string BANNER_CONTENT_REGION = "BannerContentRegion";

			public const string NAVIGATION_REGION = "NavigationRegion";

			public const string ADAPTER_INFO_REGION = "AdapterInfoRegion";

			public const string CHANNELS_SELECTION_VIEW_REGION = "ChannelsSelectionViewRegion";

			public const string CAPTURE_NAVIGATION_EVENT_GRAPH_REGION = "CaptureNavigationEventGraphRegion";
		}

		public static class Icons
		{
			/// <summary>
			/// Each icon is one character from the Unicode private use area, written as an escape.
			/// </summary>
			public const string INFO_ICON = "\uE927";
			public const string WARNING_ICON = "\uE95C";
		}

		public static class BannerPriority
		{
			/// <summary>
			/// The three priorities are distinct ints from 1 to 3.
			/// </summary>
			public const int DEFAULT_BANNER = 1;
			public const int WARNING_BANNER = 2;
			public const int INFORMATION_BANNER = 3;
		}

		/// <summary>
		/// The set of URLs used in Inssider Pro
		/// </summary>
		public static class CloudMagicUrls
		{
			/// <summary>
			/// Contains a {0} placeholder, so it must go through string.Format before use.
			/// </summary>
			public const string SNAPSHOTS_SITE_BASE_URL = "https://my.vendor.example/snapshots/sites/{0}/visits";

			/// <summary>
			/// Private, so only this class builds on it; SITE_DATA_URL and AP_ALIAS_URL append
			/// their paths at compile time.
			/// </summary>
			private const string DATA_API_BASE_URL = "https://castle.vendor.example";

			public const string SITE_DATA_URL = DATA_API_BASE_URL + "/v1/sessions";

			public const string AP_ALIAS_URL = DATA_API_BASE_URL + "/ap_device_infos";

			public const string TROUBLESHOOT_PACKET_CAPTURE_ADAPTERS_URL =
				"https://vendor-link.example/tonic-adapter-troubleshoot";

			public const string RALNOVAN_ENTERPRISE_WIFI_URL = "https://www.vendor.example/enterprise-wi-fi/";

			public const string CONTACT_SUPPORT_MAIL_ADDRESS = "support@vendor.example";
		}

		public static class LearnMore
		{
			public const string SUPPORTED_ADAPTERS_URL = "https://vendor-link.example/tonic-supported-capture-adapters";
			/// <summary>
			/// Holds the same value as TROUBLESHOOT_PACKET_CAPTURE_ADAPTERS_URL, so changing one
			/// leaves the other as it was.
			/// </summary>
			public const string DRIVER_ISSUE_URL = "https://vendor-link.example/tonic-adapter-troubleshoot";
		}

		public static class OnboardingInvokerType
		{
			public const string APPLICATION_FIRST_RUN = "first_run";
			public const string TOOLBAR = "toolbar";
			public const string HELP_MENU = "help_menu";
		}
	}
}
