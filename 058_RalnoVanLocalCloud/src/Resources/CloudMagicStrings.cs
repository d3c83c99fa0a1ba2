/*
 * Constant lookup names for two site URLs. The values are names, not addresses.
 */
namespace RalnoVan.Local.Cloud.Resources
{
    public static class CloudMagicStrings
    {
        public const string SNAPSHOTS_SITE_BASE_URL = "snapShotSiteBaseUrl";
        public const string SITE_DATA_URL = "siteDataUrl";
    }
}
