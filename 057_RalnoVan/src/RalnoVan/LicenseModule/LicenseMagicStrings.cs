/*
 * Shared string constants: short key names such as LK, RL and AID, two path-key names, and the
 * values "1" and "0" marking should-refresh and already-refreshed.
 */
namespace RalnoVan.LicenseModule
{
    public static class LicenseMagicStrings
    {
        public const string STORED_LICENSE_REGISTRY_PATH = "STORED_LICENSE_REGISTRY_PATH";
        public const string LICENSE_KEY = "LK";
        public const string REFRESH_LICENSE_REGISTRY_KEY = "RL";
        public const string ACTIVATION_ID = "AID";
        public const string ENTERPRISE_REGISTRY_PATH_KEY = "ENTERPRISE_REGISTRY_PATH_KEY";
        public const string LICENSE_SHOULD_BE_REFRESHED = "1";
        public const string LICENSE_ALREADY_REFRESHED = "0";
    }
}
