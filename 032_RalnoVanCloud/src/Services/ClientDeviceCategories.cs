namespace RalnoVan.Cloud.Services
{
    /// <summary>
    /// The kinds of client device the cloud's client metadata names (its device type), as
    /// ClientMetaDataCloudService reads them; the Wi-Fi model's own DeviceCategories are another
    /// grouping, so a client keeps the kind the cloud gave it beside them.
    /// </summary>
    public enum DeviceCategories
    {
        NOT_SET,
        IPHONE,
        IPAD,
        ANDROID,
        BLACKBERRY,
        WINDOWS_PHONE,
        WINSURFACETABLET,
        ZEROCONFIG,
        MAC,
        WINDOWS
    }

    /// <summary>
    /// The device type texts of the cloud's client metadata, one for each kind above.
    /// </summary>
    internal static class Constants
    {
        internal const string IPHONE_TEXT = "iPhone";
        internal const string IPAD_TEXT = "iPad";
        internal const string ANDROID_TEXT = "Android";
        internal const string BLACKBERRY_TEXT = "BlackBerry";
        internal const string WINDOWS_PHONE_TEXT = "Windows Phone";
        internal const string WIN_SURFACE_TABLET_TEXT = "Windows Surface Tablet";
        internal const string ZERO_CONFIG_TEXT = "ZeroConfig";
        internal const string MAC_TEXT = "Mac";
        internal const string WINDOWS_TEXT = "Windows";
    }
}
