namespace RalnoVan.Cloud.Constants
{
    /// <summary>
    /// Keys of the default settings the cloud services write.
    /// </summary>
    public static class SettingsNamesConstants
    {
        public const string UseProxy = "useProxy";
    }
}
