namespace RalnoVan.Infrastructure.Properties {
    
    
    /// <summary>
    /// The settings store that Winssider's <c>RalnoVan.Winssider.Services.SettingsAccessor</c> reads and writes through
    /// the indexer, <c>Upgrade</c>, <c>Reload</c> and <c>Save</c>; it declares the keys the program's shell keeps (its
    /// window placement), and keys it does not declare read as not found.
    /// </summary>
    public sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// The shell's placement when it last closed; unset (null) until the shell has closed once.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        public string mainWindowPlacement {
            get {
                return ((string)(this["mainWindowPlacement"]));
            }
            set {
                this["mainWindowPlacement"] = value;
            }
        }
        
        /// <summary>
        /// Whether the shell was maximized when it last closed.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool isMaximized {
            get {
                return ((bool)(this["isMaximized"]));
            }
            set {
                this["isMaximized"] = value;
            }
        }
    }
}
