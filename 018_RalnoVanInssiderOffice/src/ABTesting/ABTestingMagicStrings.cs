/*
 * Groups constant strings used by the user onboarding A/B test under one nested static class.
 */
namespace RalnoVan.Inssider.Office.ABTesting
{
    public static class ABTestingMagicStrings
    {
        /// <summary>
        /// Being const, each value is compiled into calling code, so changing one means rebuilding
        /// its users.
        /// </summary>
        public static class UserOnboardingFeature
        {
            public const string REGISTRY_PATH = "UO_FEATURE_REGISTRY_PATH";
            public const string REGISTRY_PATH_SUFFIX = @"{5AFED937-BF86-4201-9EC2-8E021F95F33A}";
            public const string FEATURE_ENABLED_VALUE = "{04960153-777B-42DC-B400-AA5DAB70E02A}";
            public const string FEATURE_REGISTRY_KEY = "{CC13A18C-B2FA-4EC0-A93A-4279CAB189D8}";
            public const string USER_HAS_BEEN_CLASSIFIED = "{CC8C1BF3-2162-44D6-BAFC-186BFEE43A61}";
            public const string FEATURE_ENABLED_ANALYTICS_KEY = "feature-onboarding-enabled";
        }
    }
}
