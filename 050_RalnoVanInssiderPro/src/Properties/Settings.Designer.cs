namespace RalnoVan.InssiderPro.Properties
{
    /// <summary>
    /// The program's settings. ApiBaseUrl is the sign-in server; a run points it at the server it uses. The user's
    /// settings are those its parts keep through ProSettingsAccessor, with the defaults of the Monolith's settings where
    /// it holds the same ones.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("InssiderPro")]
        public string ClientId
        {
            get { return ((string)(this["ClientId"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:5000/")]
        public string ApiBaseUrl
        {
            get { return ((string)(this["ApiBaseUrl"])); }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("120")]
        public int applicationTimeSpanSeconds
        {
            get { return ((int)(this["applicationTimeSpanSeconds"])); }
            set { this["applicationTimeSpanSeconds"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool darkModeFlag
        {
            get { return ((bool)(this["darkModeFlag"])); }
            set { this["darkModeFlag"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool firstRunFlag
        {
            get { return ((bool)(this["firstRunFlag"])); }
            set { this["firstRunFlag"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Nullable<bool> confirmedOptIn
        {
            get { return ((global::System.Nullable<bool>)(this["confirmedOptIn"])); }
            set { this["confirmedOptIn"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool isMaximized
        {
            get { return ((bool)(this["isMaximized"])); }
            set { this["isMaximized"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string mainWindowPlacement
        {
            get { return ((string)(this["mainWindowPlacement"])); }
            set { this["mainWindowPlacement"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::RalnoVan.Inssider.Windows.Models.DashboardGridDimensions channelPageGridDimensions
        {
            get { return ((global::RalnoVan.Inssider.Windows.Models.DashboardGridDimensions)(this["channelPageGridDimensions"])); }
            set { this["channelPageGridDimensions"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> allChannelViewTimeGraphList
        {
            get { return ((global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["allChannelViewTimeGraphList"])); }
            set { this["allChannelViewTimeGraphList"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> allClientViewTimeGraphList
        {
            get { return ((global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["allClientViewTimeGraphList"])); }
            set { this["allClientViewTimeGraphList"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> allNetworkViewTimeGraphList
        {
            get { return ((global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["allNetworkViewTimeGraphList"])); }
            set { this["allNetworkViewTimeGraphList"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> essidViewTimeGraphList
        {
            get { return ((global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["essidViewTimeGraphList"])); }
            set { this["essidViewTimeGraphList"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> bssidViewTimeGraphList
        {
            get { return ((global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["bssidViewTimeGraphList"])); }
            set { this["bssidViewTimeGraphList"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> assessmentViewTimeGraphList
        {
            get { return ((global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["assessmentViewTimeGraphList"])); }
            set { this["assessmentViewTimeGraphList"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel> clientViewTimeGraphList
        {
            get { return ((global::System.Collections.Generic.List<global::RalnoVan.Inssider.Windows.Models.TimeGraphStateModel>)(this["clientViewTimeGraphList"])); }
            set { this["clientViewTimeGraphList"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-67")]
        public string primarySignalThreshold
        {
            get { return ((string)(this["primarySignalThreshold"])); }
            set { this["primarySignalThreshold"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("-70")]
        public string secondarySignalThreshold
        {
            get { return ((string)(this["secondarySignalThreshold"])); }
            set { this["secondarySignalThreshold"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public string channelAirtimeThreshold
        {
            get { return ((string)(this["channelAirtimeThreshold"])); }
            set { this["channelAirtimeThreshold"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public string nonEssidAirtimeThreshold
        {
            get { return ((string)(this["nonEssidAirtimeThreshold"])); }
            set { this["nonEssidAirtimeThreshold"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public string retryThreshold
        {
            get { return ((string)(this["retryThreshold"])); }
            set { this["retryThreshold"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int signalThreshold
        {
            get { return ((int)(this["signalThreshold"])); }
            set { this["signalThreshold"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Generic.List<string> currentSelectedChannels
        {
            get { return ((global::System.Collections.Generic.List<string>)(this["currentSelectedChannels"])); }
            set { this["currentSelectedChannels"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection deletedObservations
        {
            get { return ((global::System.Collections.Specialized.StringCollection)(this["deletedObservations"])); }
            set { this["deletedObservations"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1970-01-01")]
        public global::System.DateTime lastOuiUpdateExecutedTime
        {
            get { return ((global::System.DateTime)(this["lastOuiUpdateExecutedTime"])); }
            set { this["lastOuiUpdateExecutedTime"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public long lastSnapshotSiteId
        {
            get { return ((long)(this["lastSnapshotSiteId"])); }
            set { this["lastSnapshotSiteId"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        public string lastSnapshotStarredBssids
        {
            get { return ((string)(this["lastSnapshotStarredBssids"])); }
            set { this["lastSnapshotStarredBssids"] = value; }
        }
    }
}
