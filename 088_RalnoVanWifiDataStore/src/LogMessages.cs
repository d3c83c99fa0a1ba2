namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// Trace messages of <see cref="WifiSqlStore"/>; the exception text follows each one.
    /// </summary>
    internal static class LogMessages
    {
        internal const string LogDataForSessionFailed = "Logging Wi-Fi data failed; the batch was rolled back: ";
        internal const string DataElementInsertFailed = "Inserting a Wi-Fi data element failed: ";
        internal const string BssidInsertFailed = "Inserting a BSSID failed: ";
        internal const string AccessPointInsertFailed = "Inserting an access point failed: ";
        internal const string ReindexFailed = "Reindexing the Wi-Fi data store failed.";
    }
}
