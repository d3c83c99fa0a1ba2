/*
 * Holds constant strings: three key names for cloud URLs, and the keys that name user network
 * activity categories.
 */
namespace RalnoVan.Inssider.Cloud.Resources
{
    public static class CloudMagicStrings
    {
        public const string SNAPSHOTS_SITE_BASE_URL = "snapShotSiteBaseUrl";
        public const string SITE_DATA_URL = "siteDataUrl";
        public const string AP_ALIAS_URL = "apAliasUrl";
    }

    /// <summary>
    /// These keys name the activity kinds browsing, music, HD video, 4K video, gaming and video
    /// conferencing.
    /// </summary>
    public class UserNetworkActivityKeys
    {
        public const string BROWSING_KEY = "browsing";
        public const string MUSIC_KEY = "music";
        public const string HD_VIDEO_KEY = "hd_video";
        public const string FOURK_VIDEO_KEY = "4k_video";
        public const string GAMING_KEY = "gaming";
        public const string VIDEO_CONF_KEY = "video_conferencing";
    }
}
