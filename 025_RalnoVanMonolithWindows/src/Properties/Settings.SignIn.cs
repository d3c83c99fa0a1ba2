namespace RalnoVan.Monolith.Windows.Properties {
    /// <summary>
    /// The sign-in server App.OnStartup builds the authentication service on: ApiBaseUrl is its address, which a run
    /// points at the server it uses.
    /// </summary>
    internal sealed partial class Settings {
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Monolith")]
        public string ClientId {
            get { return ((string)(this["ClientId"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://127.0.0.1:5000/")]
        public string ApiBaseUrl {
            get { return ((string)(this["ApiBaseUrl"])); }
        }
    }
}
