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
    }
}
