namespace RalnoVan.Infrastructure.Properties {
    
    
    /// <summary>
    /// The settings store that Winssider's <c>RalnoVan.Winssider.Services.SettingsAccessor</c> reads and writes through
    /// the indexer, <c>Upgrade</c>, <c>Reload</c> and <c>Save</c>; it declares the keys the program's shell keeps (its
    /// window placement) and those its parts read (the usage-data opt-in, the help overlay's first showing, the graphs'
    /// timeframe), and keys it does not declare read as not found.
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
        
        /// <summary>
        /// The usage-data opt-in (014 OptInStateSynchronizer.METRICS_COLLECTION_ENABLED_SETTINGS_KEY).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool MetricsCollectionEnabled {
            get {
                return ((bool)(this["MetricsCollectionEnabled"]));
            }
            set {
                this["MetricsCollectionEnabled"] = value;
            }
        }
        
        /// <summary>
        /// The graphs' timeframe in seconds (042 AppSettings.TimeframeSelectedTimeframe), which 066 DataOverTimeViewModel
        /// draws; the Monolith's and InssiderPro's default.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        public int applicationTimeSpanSeconds {
            get {
                return ((int)(this["applicationTimeSpanSeconds"]));
            }
            set {
                this["applicationTimeSpanSeconds"] = value;
            }
        }
        
        /// <summary>
        /// Whether the help overlay has shown itself once (096 HelpOverlayViewModel.HELP_OVERLAY_HAS_BEEN_SHOWN).
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool mainScreenHelpHasBeenShownFlag {
            get {
                return ((bool)(this["mainScreenHelpHasBeenShownFlag"]));
            }
            set {
                this["mainScreenHelpHasBeenShownFlag"] = value;
            }
        }
    }
}
