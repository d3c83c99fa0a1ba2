namespace RalnoVan.Monolith.Windows.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string mainWindowPlacement {
            get {
                return ((string)(this["mainWindowPlacement"]));
            }
            set {
                this["mainWindowPlacement"] = value;
            }
        }
        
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
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int sessionID {
            get {
                return ((int)(this["sessionID"]));
            }
            set {
                this["sessionID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool unilyticsLoggerCollectionEnabled {
            get {
                return ((bool)(this["unilyticsLoggerCollectionEnabled"]));
            }
            set {
                this["unilyticsLoggerCollectionEnabled"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool settingsUpgradeRequired {
            get {
                return ((bool)(this["settingsUpgradeRequired"]));
            }
            set {
                this["settingsUpgradeRequired"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool firstRunFlag {
            get {
                return ((bool)(this["firstRunFlag"]));
            }
            set {
                this["firstRunFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Nullable<bool> confirmedOptIn {
            get {
                return ((global::System.Nullable<bool>)(this["confirmedOptIn"]));
            }
            set {
                this["confirmedOptIn"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www.w3" +
            ".org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n " +
            " <string />\r\n  <string />\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection proxyConfig {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["proxyConfig"]));
            }
            set {
                this["proxyConfig"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool forceNewToken {
            get {
                return ((bool)(this["forceNewToken"]));
            }
            set {
                this["forceNewToken"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool darkModeFlag {
            get {
                return ((bool)(this["darkModeFlag"]));
            }
            set {
                this["darkModeFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool isMaximized {
            get {
                return ((bool)(this["isMaximized"]));
            }
            set {
                this["isMaximized"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool lanDiscoveryFlag {
            get {
                return ((bool)(this["lanDiscoveryFlag"]));
            }
            set {
                this["lanDiscoveryFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int updateChannel {
            get {
                return ((int)(this["updateChannel"]));
            }
            set {
                this["updateChannel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool hasUsedAutomaticTrialTonic_1_3_0 {
            get {
                return ((bool)(this["hasUsedAutomaticTrialTonic_1_3_0"]));
            }
            set {
                this["hasUsedAutomaticTrialTonic_1_3_0"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string defaultCaptureDirectory {
            get {
                return ((string)(this["defaultCaptureDirectory"]));
            }
            set {
                this["defaultCaptureDirectory"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-67")]
        public string primarySignalThreshold {
            get {
                return ((string)(this["primarySignalThreshold"]));
            }
            set {
                this["primarySignalThreshold"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-70")]
        public string secondarySignalThreshold {
            get {
                return ((string)(this["secondarySignalThreshold"]));
            }
            set {
                this["secondarySignalThreshold"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public string channelAirtimeThreshold {
            get {
                return ((string)(this["channelAirtimeThreshold"]));
            }
            set {
                this["channelAirtimeThreshold"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public string nonEssidAirtimeThreshold {
            get {
                return ((string)(this["nonEssidAirtimeThreshold"]));
            }
            set {
                this["nonEssidAirtimeThreshold"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public string retryThreshold {
            get {
                return ((string)(this["retryThreshold"]));
            }
            set {
                this["retryThreshold"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string coverageThresholdSsid {
            get {
                return ((string)(this["coverageThresholdSsid"]));
            }
            set {
                this["coverageThresholdSsid"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> allChannelViewTimeGraphList {
            get {
                return ((global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["allChannelViewTimeGraphList"]));
            }
            set {
                this["allChannelViewTimeGraphList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> allClientViewTimeGraphList {
            get {
                return ((global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["allClientViewTimeGraphList"]));
            }
            set {
                this["allClientViewTimeGraphList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> allNetworkViewTimeGraphList {
            get {
                return ((global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["allNetworkViewTimeGraphList"]));
            }
            set {
                this["allNetworkViewTimeGraphList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> essidViewTimeGraphList {
            get {
                return ((global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["essidViewTimeGraphList"]));
            }
            set {
                this["essidViewTimeGraphList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> bssidViewTimeGraphList {
            get {
                return ((global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["bssidViewTimeGraphList"]));
            }
            set {
                this["bssidViewTimeGraphList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> assessmentViewTimeGraphList {
            get {
                return ((global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["assessmentViewTimeGraphList"]));
            }
            set {
                this["assessmentViewTimeGraphList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> clientViewTimeGraphList {
            get {
                return ((global::System.Collections.Generic.List<RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["clientViewTimeGraphList"]));
            }
            set {
                this["clientViewTimeGraphList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<uint> currentIgnoredChannels {
            get {
                return ((global::System.Collections.Generic.List<uint>)(this["currentIgnoredChannels"]));
            }
            set {
                this["currentIgnoredChannels"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<string> currentSelectedChannels {
            get {
                return ((global::System.Collections.Generic.List<string>)(this["currentSelectedChannels"]));
            }
            set {
                this["currentSelectedChannels"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<string> recentFilesPathList {
            get {
                return ((global::System.Collections.Generic.List<string>)(this["recentFilesPathList"]));
            }
            set {
                this["recentFilesPathList"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::RalnoVan.Inssider.Windows.Models.DashboardGridDimensions channelPageGridDimensions {
            get {
                return ((global::RalnoVan.Inssider.Windows.Models.DashboardGridDimensions)(this["channelPageGridDimensions"]));
            }
            set {
                this["channelPageGridDimensions"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string selectedRegion {
            get {
                return ((string)(this["selectedRegion"]));
            }
            set {
                this["selectedRegion"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1970-01-01")]
        public System.DateTime _graceCheckEndDateKey {
            get {
                return ((System.DateTime)(this["_graceCheckEndDateKey"]));
            }
            set {
                this["_graceCheckEndDateKey"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1970-01-01")]
        public System.DateTime _graceCheckStartDateKey {
            get {
                return ((System.DateTime)(this["_graceCheckStartDateKey"]));
            }
            set {
                this["_graceCheckStartDateKey"] = value;
            }
        }
    }
}
