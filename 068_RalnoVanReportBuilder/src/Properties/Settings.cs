using System.Configuration;

namespace RalnoVan.ReportBuilder.Properties
{
    /// <summary>
    /// The report builder's user settings.
    /// </summary>
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("160")]
        public int ThumbnailWidth
        {
            get { return (int)this["ThumbnailWidth"]; }
            set { this["ThumbnailWidth"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("120")]
        public int ThumbnailHeight
        {
            get { return (int)this["ThumbnailHeight"]; }
            set { this["ThumbnailHeight"] = value; }
        }

        // A graph block's size in the report; the defaults are the side bar's DEFAULT_IMAGE_SIZE.
        [UserScopedSetting]
        [DefaultSettingValue("120")]
        public int GraphWidth
        {
            get { return (int)this["GraphWidth"]; }
            set { this["GraphWidth"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("90")]
        public int GraphHeight
        {
            get { return (int)this["GraphHeight"]; }
            set { this["GraphHeight"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CompanyLogoPath
        {
            get { return (string)this["CompanyLogoPath"]; }
            set { this["CompanyLogoPath"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string PreparedBy
        {
            get { return (string)this["PreparedBy"]; }
            set { this["PreparedBy"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("Report")]
        public string ReportTitle
        {
            get { return (string)this["ReportTitle"]; }
            set { this["ReportTitle"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string UserInfoText
        {
            get { return (string)this["UserInfoText"]; }
            set { this["UserInfoText"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CompanyInfoText
        {
            get { return (string)this["CompanyInfoText"]; }
            set { this["CompanyInfoText"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string LogoText
        {
            get { return (string)this["LogoText"]; }
            set { this["LogoText"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string CommentsText
        {
            get { return (string)this["CommentsText"]; }
            set { this["CommentsText"] = value; }
        }

        /// <summary>The report window's size when last resized (empty: the window's own size).</summary>
        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public System.Drawing.Size BrowserWindowSize
        {
            get { return (System.Drawing.Size)this["BrowserWindowSize"]; }
            set { this["BrowserWindowSize"] = value; }
        }

        /// <summary>The report window's location when last moved (empty: the system's placement).</summary>
        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public System.Drawing.Point BrowserWindowLocation
        {
            get { return (System.Drawing.Point)this["BrowserWindowLocation"]; }
            set { this["BrowserWindowLocation"] = value; }
        }
    }
}
