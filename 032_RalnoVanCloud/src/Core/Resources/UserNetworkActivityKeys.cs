/*
 * Defines constant lowercase string keys that name kinds of user network activity, including video
 * quality levels, gaming and conferencing.
 */
namespace RalnoVan.Cloud.Core.Resources
{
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
