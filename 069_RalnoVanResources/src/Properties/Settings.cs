namespace RalnoVan.Resources.Properties {
    
    
    /// <summary>
    /// The primary application settings store read and written by <see cref="RalnoVan.Resources.SettingsAccessor"/>
    /// through the indexer, <c>Upgrade</c> and <c>Save</c>; keys it does not declare read as not found.
    /// </summary>
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The title the updater shows; unset (null) until a settings file holds it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string ApplicationName {
            get {
                return ((string)(this["ApplicationName"]));
            }
            set {
                this["ApplicationName"] = value;
            }
        }
        
        /// <summary>
        /// The update feed address when neither a command line nor the registry names one; unset
        /// (null) until a settings file holds it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string AppCastUrl {
            get {
                return ((string)(this["AppCastUrl"]));
            }
            set {
                this["AppCastUrl"] = value;
            }
        }
        
        /// <summary>
        /// The maker's web site the About form links to; unset (null) until a settings file holds it.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string RalnoVanSiteLink {
            get {
                return ((string)(this["RalnoVanSiteLink"]));
            }
            set {
                this["RalnoVanSiteLink"] = value;
            }
        }
    }
}
