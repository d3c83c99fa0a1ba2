/*
 * Holds six constant string keys, one for each kind of network activity; because they are const,
 * their values are copied into any code that uses them when it is compiled.
 */
using System.ComponentModel.Composition;

namespace RalnoVan.Cloud.Resources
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
