/*
 * Holds string keys for the snapshot-site, site-data and access-point-alias URLs.
 */
namespace RalnoVan.Cloud.Resources
{
    public static class CloudMagicStrings
    {
        public const string SNAPSHOTS_SITE_BASE_URL = "snapShotSiteBaseUrl";
        public const string SITE_DATA_URL = "siteDataUrl";
        public const string AP_ALIAS_URL = "apAliasUrl";
    }
}
