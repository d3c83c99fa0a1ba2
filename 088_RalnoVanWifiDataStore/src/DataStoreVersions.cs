namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// Versions of the Wi-Fi data store file, as kept under the DataStoreVersion key of its MetaData table.
    /// </summary>
    internal static class DataStoreVersions
    {
        internal const string Version9 = "9";
        internal const string Version10 = "10";
        internal const string Version11 = "11";
        internal const string Version12 = "12";
        internal const string Version13 = "13";

        /// <summary>
        /// The version that the last upgrade step (13 to 14) produces and that new files get.
        /// </summary>
        internal const string Current = "14";
    }
}
