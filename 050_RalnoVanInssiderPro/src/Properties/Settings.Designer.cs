namespace RalnoVan.InssiderPro.Properties
{
    /// <summary>
    /// The program's settings. ApiBaseUrl is the sign-in server; a run points it at the server it uses.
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
    }
}
