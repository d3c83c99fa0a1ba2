namespace RalnoVan.Model
{
    /// <summary>
    /// What the recording database and its 1.1 -> 1.2 upgrade share: the temp folder of the live database,
    /// the hex text of its byte columns and the versions each upgrade step leaves in Meta.
    /// </summary>
    public static class ModelUtilities
    {
        // In the order the upgrade's steps leave them; its last step (the Wi-Fi data moved) leaves 1.2.
        public const string DATABASE_VERSION_WITH_CHANNELS_AND_SWEEP_DATA = @"1.1.1";
        public const string DATABASE_VERSION_WITHOUT_KOAN_NODE = @"1.1.2";
        public const string DATABASE_VERSION_WITH_SSID_AS_STRING = @"1.1.3";
        public const string DATABASE_VERSION_WITH_WIFI_DATA = @"1.2";

        public static string DefaultTempDirectory
        {
            get { return RalnoVan.Settings.Settings.DefaultTempDirectory; }
        }

        public static string ByteArrayToString(byte[] bytes)
        {
            return Utilities.ByteArrayToString(bytes);
        }

        public static byte[] StringToByteArray(string hex)
        {
            return Utilities.StringToByteArray(hex);
        }
    }
}
