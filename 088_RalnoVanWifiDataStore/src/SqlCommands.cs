namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// SQL pieces of the Wi-Fi data store. A BSSID has one row in Bssids, each distinct set of access
    /// point values one row in AccessPoints, and each observation one row in DataElements (row id of
    /// the access point, signal strength, store time). The access point insert and the alias update
    /// take their values as parameters; the other pieces are joined with the numbers and texts that
    /// <see cref="WifiSqlStore"/> appends between them.
    /// </summary>
    internal static class SqlCommands
    {
        #region Creating the store

        internal const string CreateStoreTableStart = "CREATE TABLE IF NOT EXISTS ";
        internal const string CreateStoreTableColumns = " (Id INTEGER ";
        internal const string CreateStoreTableKey = "primary key autoincrement";

        /// <summary>
        /// Ends the Bssids table and creates the other tables and the version row.
        /// </summary>
        internal const string CreateStoreTableEnd =
            ", Bssid TEXT NOT NULL UNIQUE, NetworkType TEXT, Alias TEXT);"
            + " CREATE TABLE IF NOT EXISTS AccessPoints (Id INTEGER PRIMARY KEY AUTOINCREMENT, BssidId INTEGER NOT NULL REFERENCES Bssids (Id),"
            + " Ssid TEXT, MaxDataRate INTEGER, SpatialStreams INTEGER, ShortGuardInterval INTEGER, Band INTEGER, ChannelWidth INTEGER,"
            + " PhyType INTEGER, Capabilities TEXT, PhyTypeList TEXT, Encryption INTEGER, Authentication INTEGER, InformationElements BLOB,"
            + " Channel INTEGER NOT NULL DEFAULT 0, Frequencies TEXT NOT NULL DEFAULT '');"
            + " CREATE TABLE IF NOT EXISTS DataElements (AccessPointId INTEGER NOT NULL REFERENCES AccessPoints (Id), SignalStrength INTEGER, Timestamp INTEGER NOT NULL);"
            + " CREATE TABLE IF NOT EXISTS MetaData (Key TEXT PRIMARY KEY, Value TEXT);"
            + " INSERT OR IGNORE INTO MetaData (Key, Value) VALUES ('DataStoreVersion', '" + DataStoreVersions.Current + "');";

        internal const string CreateStoreIndexStart = " CREATE INDEX IF NOT EXISTS DataElementsByTime ON DataElements";
        internal const string CreateStoreIndexColumns = " (Timestamp)";
        internal const string CreateStoreIndexEnd = ";";

        #endregion

        #region Checks and versions

        internal const string SelectDataStoreVersion = "SELECT Value FROM MetaData WHERE Key = 'DataStoreVersion';";

        /// <summary>
        /// Where stores of the first schema kept their version.
        /// </summary>
        internal const string SelectDataStoreVersionSchema1 = "SELECT Version FROM Version;";

        internal const string CountDataStoreTables = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table';";
        internal const string CountDataStoreTablesFallback = "SELECT COUNT(*) FROM sqlite_master;";
        internal const string SelectIndexNames = "SELECT name FROM sqlite_master WHERE type = 'index' AND sql IS NOT NULL;";

        #endregion

        #region Writing

        internal const string InsertBssidStart = "INSERT OR IGNORE INTO Bssids (Bssid, NetworkType, Alias)";
        internal const string InsertBssidValues = " VALUES ('";
        internal const string BssidValueSeparator = "', '";
        internal const string InsertBssidEnd = "');";
        internal const string SelectBssidId = " SELECT Id";
        internal const string SelectBssidIdFrom = " FROM Bssids";
        internal const string SelectBssidIdWhere = " WHERE ";
        internal const string BssidColumnEquals = "Bssid = '";
        internal const string SelectBssidIdEnd = "';";

        internal const string InsertAccessPoint = "INSERT INTO AccessPoints (BssidId, Ssid, MaxDataRate, SpatialStreams, ShortGuardInterval, Band,"
            + " ChannelWidth, PhyType, Capabilities, PhyTypeList, Encryption, Authentication, InformationElements)";
        internal const string InsertAccessPointValues = " VALUES (@BssidHash, @Ssid, @MaxDataRate, @SpatialStreams, @ShortGuardInterval, @Band,"
            + " @ChannelWidth, @PhyType, @Capabilities, @PhyTypeList, @Encryption, @Authentication, @InformationElements);";
        internal const string SelectLastAccessPointId = " SELECT last_insert_rowid();";

        /// <summary>
        /// Parameter names of <see cref="InsertAccessPointValues"/>.
        /// </summary>
        internal static class AccessPointParameters
        {
            internal const string BssidHash = "@BssidHash";
            internal const string Ssid = "@Ssid";
            internal const string MaxDataRate = "@MaxDataRate";
            internal const string SpatialStreams = "@SpatialStreams";
            internal const string ShortGuardInterval = "@ShortGuardInterval";
            internal const string Band = "@Band";
            internal const string ChannelWidth = "@ChannelWidth";
            internal const string PhyType = "@PhyType";
            internal const string Capabilities = "@Capabilities";
            internal const string PhyTypeList = "@PhyTypeList";
            internal const string Encryption = "@Encryption";
            internal const string Authentication = "@Authentication";
            internal const string InformationElements = "@InformationElements";
        }

        internal const string InsertDataElementStart = "INSERT INTO DataElements (AccessPointId, SignalStrength, Timestamp)";
        internal const string InsertDataElementValues = " VALUES (";
        internal const string DataElementValueSeparator = ", ";
        internal const string InsertDataElementEnd = ");";

        internal const string UpdateBssidAlias = "UPDATE Bssids SET Alias = @AliasName WHERE Id = @BssidHash;";
        internal const string AliasNameParameter = "@AliasName";
        internal const string BssidHashParameter = "@BssidHash";

        #endregion

        #region Reading

        internal const string SelectDataElementColumns = "SELECT b.Bssid AS Bssid, b.NetworkType AS NetworkType, a.Ssid AS Ssid,"
            + " a.MaxDataRate AS MaxDataRate, a.SpatialStreams AS SpatialStreams, a.ShortGuardInterval AS ShortGuardInterval, a.Band AS Band,"
            + " a.ChannelWidth AS ChannelWidth, a.PhyType AS PhyType, a.PhyTypeList AS PhyTypeList, a.Frequencies AS Frequencies,"
            + " a.Channel AS Channel, a.Encryption AS Encryption, a.Authentication AS Authentication,"
            + " a.InformationElements AS InformationElements, d.SignalStrength AS SignalStrength, d.Timestamp AS Timestamp";
        internal const string SelectDataElementJoins = " FROM AccessPoints a INNER JOIN Bssids b ON b.Id = a.BssidId";
        internal const string FromDataElements = " INNER JOIN DataElements d ON d.AccessPointId = a.Id";
        internal const string WhereTimestampBetween = " WHERE d.Timestamp BETWEEN ";
        internal const string BetweenAnd = " AND ";
        internal const string OrderByTimestamp = " ORDER BY d.Timestamp;";

        internal const string SelectNumberOfAPs = "SELECT COUNT(*) FROM AccessPoints;";
        internal const string SelectDataElementsFromSession = "SELECT 1 FROM DataElements LIMIT 1;";
        internal const string SelectSessionStartTime = "SELECT MIN(Timestamp)";
        internal const string SessionStartTimeSource = " FROM DataElements;";
        internal const string SelectSessionEndTime = "SELECT MAX(Timestamp)";
        internal const string SessionEndTimeSource = " FROM DataElements;";

        /// <summary>
        /// The store keeps no sessions table; on a file without one this query fails and no session is listed.
        /// </summary>
        internal const string SelectSessions = "SELECT SessionId, SessionName, Comment, SessionType, ScanInterval, SessionMode,"
            + " EncryptionMask, PhyTypeMask FROM Sessions;";

        #endregion
    }
}
