namespace RalnoVan.Cloud.Properties {

    /// <summary>
    /// The addresses of the cloud services. They default to a server on this machine; a run or a
    /// test points them at its own server before the services are composed.
    /// </summary>
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default { get => defaultInstance; }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:5080/api/sites")]
        public string siteDataUrl {
            get => (string)this["siteDataUrl"];
            set => this["siteDataUrl"] = value;
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:5080/api/aliases")]
        public string apAliasUrl {
            get => (string)this["apAliasUrl"];
            set => this["apAliasUrl"] = value;
        }

        /// <summary>
        /// A format string: {0} is the id of the site.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:5080/sites/{0}")]
        public string snapShotSiteBaseUrl {
            get => (string)this["snapShotSiteBaseUrl"];
            set => this["snapShotSiteBaseUrl"] = value;
        }
    }
}
