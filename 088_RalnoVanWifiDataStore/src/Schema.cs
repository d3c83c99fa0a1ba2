namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// Table, column and key names of the Wi-Fi data store, as <see cref="WifiSqlStore"/> reads them.
    /// </summary>
    internal static class Schema
    {
        /// <summary>
        /// The table that <see cref="SqlCommands.CreateStoreTableStart"/> creates first.
        /// </summary>
        internal const string StoreTableName = "Bssids";

        internal const char ListSeparator = ',';

        /// <summary>
        /// The size given to the information elements parameter (the longest 802.11 frame body).
        /// </summary>
        internal const int InformationElementsSize = 2304;

        internal const int DefaultTimeRangeSeconds = 60;

        internal const string BackupFileSuffix = ".bak";

        /// <summary>
        /// The first bytes of every SQLite 3 file.
        /// </summary>
        internal const string SqliteHeader = "SQLite format 3\0";

        internal const int SqliteHeaderLength = 16;

        /// <summary>
        /// Columns of one row read back by the time range queries.
        /// </summary>
        internal static class DataElementsTable
        {
            internal const string Bssid = "Bssid";
            internal const string NetworkType = "NetworkType";
            internal const string Ssid = "Ssid";
            internal const string MaxDataRate = "MaxDataRate";
            internal const string SpatialStreams = "SpatialStreams";
            internal const string ShortGuardInterval = "ShortGuardInterval";
            internal const string Band = "Band";
            internal const string ChannelWidth = "ChannelWidth";
            internal const string PhyType = "PhyType";
            internal const string PhyTypeList = "PhyTypeList";
            internal const string Frequencies = "Frequencies";
            internal const string Channel = "Channel";
            internal const string Encryption = "Encryption";
            internal const string Authentication = "Authentication";
            internal const string InformationElements = "InformationElements";
            internal const string Timestamp = "Timestamp";
        }

        internal static class SessionsTable
        {
            internal const string SessionId = "SessionId";
            internal const string SessionName = "SessionName";
            internal const string Comment = "Comment";
            internal const string SessionType = "SessionType";
            internal const string ScanInterval = "ScanInterval";
            internal const string SessionMode = "SessionMode";
            internal const string EncryptionMask = "EncryptionMask";
            internal const string PhyTypeMask = "PhyTypeMask";
            internal const string StartTime = "StartTime";
            internal const string EndTime = "EndTime";

            /// <summary>
            /// The scan interval is stored in seconds and handed out in milliseconds.
            /// </summary>
            internal const int ScanIntervalMultiplier = 1000;
        }

        /// <summary>
        /// Keys of a session dictionary that are not column names.
        /// </summary>
        internal static class SessionInfoKeys
        {
            internal const string Type = "Type";
            internal const string Interval = "Interval";
            internal const string Mode = "Mode";
            internal const string EncryptionMask = "EncryptionMask";
            internal const string PhyTypeMask = "PhyTypeMask";
        }

        internal static class DeviceAliasTable
        {
            internal const string DeviceHash = "deviceHash";
            internal const string DeviceName = "name";
        }

        internal static class SqliteMaster
        {
            internal const string Name = "name";
        }
    }
}
