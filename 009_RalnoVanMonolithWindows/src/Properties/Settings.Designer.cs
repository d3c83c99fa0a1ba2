namespace RalnoVan.Monolith.Windows.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10." +
        "0.0")]
    internal sealed class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default { get => defaultInstance; }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string mainWindowPlacement {
            get => (string)this["mainWindowPlacement"];
            set => this["mainWindowPlacement"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        public int applicationTimeSpanSeconds {
            get => (int)this["applicationTimeSpanSeconds"];
            set => this["applicationTimeSpanSeconds"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int sessionID {
            get => (int)this["sessionID"];
            set => this["sessionID"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool unilyticsLoggerCollectionEnabled {
            get => (bool)this["unilyticsLoggerCollectionEnabled"];
            set => this["unilyticsLoggerCollectionEnabled"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool settingsUpgradeRequired {
            get => (bool)this["settingsUpgradeRequired"];
            set => this["settingsUpgradeRequired"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool firstRunFlag {
            get => (bool)this["firstRunFlag"];
            set => this["firstRunFlag"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public bool? confirmedOptIn {
            get => (bool?)this["confirmedOptIn"];
            set => this["confirmedOptIn"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n<ArrayOfString xmlns:xsi=\"http://www." +
            "w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n" +
            "  <string />\r\n  <string />\r\n</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection proxyConfig {
            get => (global::System.Collections.Specialized.StringCollection)this["proxyConfig"];
            set => this["proxyConfig"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool forceNewToken {
            get => (bool)this["forceNewToken"];
            set => this["forceNewToken"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool darkModeFlag {
            get => (bool)this["darkModeFlag"];
            set => this["darkModeFlag"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool isMaximized {
            get => (bool)this["isMaximized"];
            set => this["isMaximized"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool lanDiscoveryFlag {
            get => (bool)this["lanDiscoveryFlag"];
            set => this["lanDiscoveryFlag"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int updateChannel {
            get => (int)this["updateChannel"];
            set => this["updateChannel"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool hasUsedAutomaticTrialTonic_1_3_0 {
            get => (bool)this["hasUsedAutomaticTrialTonic_1_3_0"];
            set => this["hasUsedAutomaticTrialTonic_1_3_0"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string defaultCaptureDirectory {
            get => (string)this["defaultCaptureDirectory"];
            set => this["defaultCaptureDirectory"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-67")]
        public string primarySignalThreshold {
            get => (string)this["primarySignalThreshold"];
            set => this["primarySignalThreshold"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-70")]
        public string secondarySignalThreshold {
            get => (string)this["secondarySignalThreshold"];
            set => this["secondarySignalThreshold"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public string channelAirtimeThreshold {
            get => (string)this["channelAirtimeThreshold"];
            set => this["channelAirtimeThreshold"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public string nonEssidAirtimeThreshold {
            get => (string)this["nonEssidAirtimeThreshold"];
            set => this["nonEssidAirtimeThreshold"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public string retryThreshold {
            get => (string)this["retryThreshold"];
            set => this["retryThreshold"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string coverageThresholdSsid {
            get => (string)this["coverageThresholdSsid"];
            set => this["coverageThresholdSsid"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> allChannelViewTimeGraphList {
            get => (global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)this["allChannelViewTimeGraphList"];
            set => this["allChannelViewTimeGraphList"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> allClientViewTimeGraphList {
            get => (global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)this["allClientViewTimeGraphList"];
            set => this["allClientViewTimeGraphList"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> allNetworkViewTimeGraphList {
            get => (global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)this["allNetworkViewTimeGraphList"];
            set => this["allNetworkViewTimeGraphList"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> essidViewTimeGraphList {
            get => (global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)this["essidViewTimeGraphList"];
            set => this["essidViewTimeGraphList"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> bssidViewTimeGraphList {
            get => (global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)this["bssidViewTimeGraphList"];
            set => this["bssidViewTimeGraphList"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> clientViewTimeGraphList {
            get => (global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)this["clientViewTimeGraphList"];
            set => this["clientViewTimeGraphList"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<uint> currentIgnoredChannels {
            get => (global::System.Collections.Generic.List<uint>)this["currentIgnoredChannels"];
            set => this["currentIgnoredChannels"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<uint> currentSelectedChannels {
            get => (global::System.Collections.Generic.List<uint>)this["currentSelectedChannels"];
            set => this["currentSelectedChannels"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<string> recentFilesPathList {
            get => (global::System.Collections.Generic.List<string>)this["recentFilesPathList"];
            set => this["recentFilesPathList"] = value;
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::RalnoVan.Inssider.Windows.Models.DashboardGridDimensions channelPageGridDimensions {
            get => (global::RalnoVan.Inssider.Windows.Models.DashboardGridDimensions)this["channelPageGridDimensions"];
            set => this["channelPageGridDimensions"] = value;
        }
    }
}
