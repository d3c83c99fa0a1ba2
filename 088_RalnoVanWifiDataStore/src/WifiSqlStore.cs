/*
 * Stores Wi-Fi access point observations in a SQLite database and reads them back as data
 * elements, from either the live store path or a loaded recording. Writes go from
 * LogDataForSession to GetBssidHash, then GetAccessPointHash, then InsertDataElement, and each
 * step resolves a row id that the next insert references, while in-memory dictionaries cache those
 * ids so repeated observations reuse existing rows. Reads build a time-range query and turn each
 * row back into a ChanalyzerAccessPoint, merging stored information elements with column values.
 * Opening a store runs VerifyDataStoreIntegrity, which validates the file, upgrades older versions
 * one step at a time, reindexes, and then sets the loaded path that ItsCurrentDataPath routes
 * every later query to. Alias names arrive through event aggregator events and are written into
 * the stored BSSID rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using RalnoVan.Diagnostics;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.Wifi;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.Resources;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WifiDataStore
{
    public sealed partial class WifiSqlStore : SqlStoreBase, IDisposable
    {
        #region Static Properties

        /// <summary>
        /// Static backing field, so every WifiSqlStore instance reads and writes the same flag;
        /// ReInitializeLiveDataStore sets it to true.
        /// </summary>
        private static bool _DataStoreInitializedFlag;
        public override bool ItsDataStoreInitializedFlag
        {
            get { return WifiSqlStore._DataStoreInitializedFlag; }
            set { WifiSqlStore._DataStoreInitializedFlag = value; }
        }

        /// <summary>
        /// Static, so it is shared by all instances: a non-null value means a recording is loaded,
        /// and it switches ItsCurrentDataPath for every store at once. VerifyDataStoreIntegrity
        /// sets it and ReInitializeLiveDataStore resets it to null.
        /// </summary>
        private static string _LoadedDataPath;
        public override string ItsLoadedDataPath
        {
            get { return WifiSqlStore._LoadedDataPath; }
            set { WifiSqlStore._LoadedDataPath = value; }
        }
        #endregion

        #region Instance Properties

        /// <summary>
        /// Per-instance live path, taken from the connection in the constructor; it is used
        /// whenever no recording is loaded.
        /// </summary>
        private string _LiveDataPath;
        public override string ItsLiveDataPath
        {
            get { return _LiveDataPath; }
            set { _LiveDataPath = value; }
        }

        /// <summary>
        /// Every query in this class runs against this path. For example, after
        /// VerifyDataStoreIntegrity("x.db") succeeds, ItsLoadedDataPath is "x.db" and reads go
        /// there until ReInitializeLiveDataStore clears it.
        /// </summary>
        public override string ItsCurrentDataPath
        {
            get
            {
                return IsPlayingRecording() ? ItsLoadedDataPath : ItsLiveDataPath;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised with an activity and state pair while verifying, backing up and upgrading a
        /// store; events raised by upgrade objects are relayed through it by NotifyForBodyCommands.
        /// </summary>
        public RegisteredEventHandler<DataStoreStateEventArgs> DataStoreStateChangeEvent = new RegisteredEventHandler<DataStoreStateEventArgs>();
        #endregion

        #region Data

        private readonly IEventAggregator _EventAggregator;
        /// <summary>
        /// Maps a BSSID to its row id in the store's BSSID table. It is written under a lock in
        /// GetBssidHash and iterated under the same lock in AddAliasNameToDatabase, and it is
        /// cleared whenever the store path changes, because the ids belong to one file.
        /// </summary>
        private Dictionary<IMacAddress, long> _BssidToHashCache;
        /// <summary>
        /// Maps an access point to its row id. Lookups do not use the dictionary key;
        /// TryGetCachedAccessPointHash scans every entry and compares fields.
        /// </summary>
        private Dictionary<ChanalyzerAccessPoint, long> _AccessPointToHashCache;
        /// <summary>
        /// Maps a device hash to its alias name. LoadAliasNames and HandleNewAliasCollectionEvent
        /// replace it as a whole, and ModifyAliasHashesAndNames edits single entries.
        /// </summary>
        private Dictionary<ulong, string> _DeviceHashToAliasCache;
        /// <summary>
        /// Versions other than DataStoreVersions.Current that UpgradeDataStore can migrate from;
        /// VerifyDataStoreIntegrity rejects a store with any other version.
        /// </summary>
        private readonly List<string> _UpgradableVersions = new List<string> { DataStoreVersions.Version9, DataStoreVersions.Version10, DataStoreVersions.Version11, DataStoreVersions.Version12, DataStoreVersions.Version13 };
        private SubscriptionToken _NewAliasCollectionEventSubscription;
        private SubscriptionToken _AliasModifiedEventSubscription;
        /// <summary>
        /// Keyed by BSSID text and capture time. A row that has already been returned once is
        /// skipped on later reads, so a read whose range overlaps an earlier one yields only the
        /// rows not returned before.
        /// </summary>
        private Dictionary<Tuple<string, DateTime>, ChanalyzerAccessPoint> _WiFiModelCache;
        #endregion

        #region Constructors
        /// <summary>
        /// Precondition: the connection path must have a directory part, or InitializeCaches throws
        /// InvalidOperationException. The constructor subscribes to aggregator events, so Dispose
        /// must be called to release those subscriptions.
        /// </summary>
        public WifiSqlStore(IEventAggregator eventAggregator, IDataStoreConnection connection)
        {
            this._EventAggregator = eventAggregator;
            this.DbConnection = connection;
            this.ItsLiveDataPath = connection.ItsDataStorePath;
            // ItsLiveDataPath has to be assigned before this call, because InitializeCaches
            // derives the directory to create from it.
            InitializeCaches();
        }
        #endregion

        public void Dispose()
        {
            // Only releases the event subscriptions; the connection passed to the constructor is
            // not touched here.
            UnsubscribeFromEvents();
        }

        #region SessionHandling Public Methods

        /// <summary>
        /// Produces one dictionary per row of the sessions table, with the id, name, comment, type,
        /// mode, masks and scaled interval. The start and end time queries do not use the session
        /// id, so every session gets the times of the whole store.
        /// </summary>
        public override IList<IDictionary<string, object>> BuildSessionInfoDictionary()
        {
            IList<IDictionary<string, object>> list = new List<IDictionary<string, object>>();
            try
            {
                DbDataReader reader = ExecuteReader(DbConnection, ItsCurrentDataPath, SqlCommands.SelectSessions, null);
                while (reader.Read())
                {
                    IDictionary<string, object> sessionDictionary = new Dictionary<string, object>();
                    int sessionId = Convert.ToInt32(reader[Schema.SessionsTable.SessionId], CultureInfo.InvariantCulture);
                    sessionDictionary.Add(Schema.SessionsTable.SessionId, sessionId);
                    sessionDictionary.Add(Schema.SessionsTable.SessionName, reader[Schema.SessionsTable.SessionName].ToString());
                    sessionDictionary.Add(Schema.SessionsTable.Comment, reader[Schema.SessionsTable.Comment].ToString());
                    sessionDictionary.Add(Schema.SessionInfoKeys.Type, Convert.ToInt32(reader[Schema.SessionsTable.SessionType], CultureInfo.InvariantCulture));
                    // The stored interval column is scaled by ScanIntervalMultiplier before it is
                    // exposed under the Interval key.
                    sessionDictionary.Add(Schema.SessionInfoKeys.Interval, Convert.ToInt32(reader[Schema.SessionsTable.ScanInterval], CultureInfo.InvariantCulture) * Schema.SessionsTable.ScanIntervalMultiplier);
                    sessionDictionary.Add(Schema.SessionInfoKeys.Mode, Convert.ToInt32(reader[Schema.SessionsTable.SessionMode], CultureInfo.InvariantCulture));
                    sessionDictionary.Add(Schema.SessionInfoKeys.EncryptionMask, Convert.ToUInt64(reader[Schema.SessionsTable.EncryptionMask], CultureInfo.InvariantCulture));
                    sessionDictionary.Add(Schema.SessionInfoKeys.PhyTypeMask, Convert.ToUInt64(reader[Schema.SessionsTable.PhyTypeMask], CultureInfo.InvariantCulture));
                    WifiSessionInfo session = new WifiSessionInfo(sessionId);
                    DateTime start = GetSessionStartTime(session);
                    // A start of DateTime.MaxValue is reported as the current time instead.
                    sessionDictionary.Add(Schema.SessionsTable.StartTime, (start == DateTime.MaxValue) ? DateTime.Now : start);
                    DateTime end = GetSessionEndTime(session);
                    // GetSessionEndTime returns DateTime.MinValue when the store has no
                    // timestamps, so an empty store reports its end as the current time.
                    sessionDictionary.Add(Schema.SessionsTable.EndTime, (end == DateTime.MinValue) ? DateTime.Now : end);

                    list.Add(sessionDictionary);
                }
                reader.Close();
            }
            catch (SQLiteException exception)
            {
                Trace.WriteLine(exception.ToString());
            }
            catch (NullReferenceException ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            return list;
        }

        /// <summary>
        /// Session creation, deletion, finalization and editing are not supported by this store;
        /// each of those overrides throws NotSupportedException.
        /// </summary>
        public override void DeleteSession(ISessionInfo session)
        {
            throw new NotSupportedException();
        }

        public override void FinalizeSession(ISessionInfo session, Bitmap sessionImage)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region DataElementHandling Public Methods
        public override LockingList<IDataElement> GetAllDataForSession(ISessionInfo session)
        {
            throw new NotSupportedException();
        }

        public override LockingList<IDataElement> GetAllDataForSession(ISessionInfo session, DataElementType type)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Checks that a datastore can be opened.
        /// </summary>
        /// <param name="dataPath">Path to the datastore.</param>
        /// <returns>True if the datastore passed all checks.</returns>
        protected override bool TestForValidDatabase(string dataPath)
        {
            // When the connection is closed, every check is skipped and the path is reported as
            // valid.
            if (!DbConnection.IsOpen)
            {
                return true;
            }

            // The checks run in order and the first one that fails raises its own user message and
            // returns false; this first one refuses the path that queries already use.
            if (dataPath == ItsCurrentDataPath)
            {
                _EventAggregator.GetEvent<NotifyUserEvent>().Raise(new ErrorMessageEventArgs(WifiString.Error_DataStore_Already_Open, WifiString.Error_DataStore_Title));
                return false;
            }

            // A file that cannot be opened for reading, including a missing file, fails here
            // before its header is read.
            if (!IsDataStoreAccessible(dataPath))
            {
                _EventAggregator.GetEvent<NotifyUserEvent>().Raise(new ErrorMessageEventArgs(WifiString.Error_DataStore_File_In_Use, WifiString.Error_DataStore_Title));
                return false;
            }

            // Compares the first bytes of the file with the SQLite header text.
            if (!IsSqliteDataStore(dataPath))
            {
                _EventAggregator.GetEvent<NotifyUserEvent>().Raise(new ErrorMessageEventArgs(WifiString.Error_DataStore_Invalid_Format, WifiString.Error_DataStore_Title));
                return false;
            }

            // A file with a valid header but no matching tables is reported as corrupt.
            if (!HasDataStoreContent(dataPath))
            {
                _EventAggregator.GetEvent<NotifyUserEvent>().Raise(new ErrorMessageEventArgs(WifiString.Error_DataStore_Corruption, WifiString.Error_DataStore_Title));
                return false;
            }

            return true;
        }

        /// <summary>
        /// The session argument is not used; rows come from the whole current store within the time
        /// range, ordered by timestamp, minus any rows that earlier reads already returned.
        /// </summary>
        public override IEnumerable<IDataElement> GetDataBetweenTimes(ISessionInfo session, DateTime tailTime, DateTime headTime)
        {
            StringBuilder sql = BuildSqlStringForTimeRange(tailTime, headTime);
            return ReadDataElementsFromDataBetweenTimes(sql);
        }

        public override IEnumerable<IDataElement> GetDataBetweenTimes(ISessionInfo session, DataElementType type, DateTime tailTime, DateTime headTime)
        {
            // Only Wi-Fi elements live in this store; any other type is rejected before a query
            // runs.
            if (type != DataElementType.Wifi)
            {
                throw new ArgumentException("Only ChanalyzerAccessPoint can be loaded form this data store.", "type");
            }
            return GetDataBetweenTimes(session, tailTime, headTime);
        }

        /// <summary>
        /// Counts the access points in the whole current store; a SQLite error is logged and
        /// reported as 0.
        /// </summary>
        public override int GetDataElementCountForSession(ISessionInfo session)
        {
            try
            {
                return ExecuteScalarAsInt(DbConnection, ItsCurrentDataPath, SqlCommands.SelectNumberOfAPs);
            }
            catch (SQLiteException ex)
            {
                Trace.WriteLine(ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Checks to see if a session has any data elements in the data store.
        /// </summary>
        /// <param name="session">The session to check.</param>
        /// <returns>True if the session has data elements in the store.</returns>
        public override bool SessionHasDataElements(ISessionInfo session)
        {
            try
            {
                // A non-null scalar means the query found at least one row.
                return ExecuteScalar(DbConnection, ItsCurrentDataPath, SqlCommands.SelectDataElementsFromSession, null) != null;
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the data store version.
        /// </summary>
        /// <returns>The data store version.</returns>
        public override string GetDataStoreVersion(string dataPath)
        {
            // Tries the current version query first and, when it yields null, the older-schema
            // query. The result is cast directly, so a non-string scalar throws
            // InvalidCastException, which VerifyDataStoreIntegrity reports as a failed
            // verification.
            String version = (String)ExecuteScalar(DbConnection, dataPath, SqlCommands.SelectDataStoreVersion, null);

            if (version == null)
            {
                version = (String)ExecuteScalar(DbConnection, dataPath, SqlCommands.SelectDataStoreVersionSchema1, null);
            }

            return version;
        }

        public override IEnumerable<IDataElement> GetLimitedDataAfterTime(ISessionInfo session, DateTime time, int limit)
        {
            // BuildSqlStringForDataAfterTime throws NotSupportedException, so this call ends there
            // before any query runs.
            StringBuilder sql = BuildSqlStringForDataAfterTime(time, limit);
            return ReadDataElementsFromDataBetweenTimes(sql);
        }

        /// <exception cref="System.ArgumentException">If <paramref name="type"/> is not <see cref="ChanalyzerAccessPoint"/></exception>
        public override IEnumerable<IDataElement> GetLimitedDataAfterTime(ISessionInfo session, DataElementType type, DateTime time, int limit)
        {
            if (type != DataElementType.Wifi)
            {
                throw new ArgumentException("Only ChanalyzerAccessPoints can be loaded form this datastore.", "type");
            }
            return GetLimitedDataAfterTime(session, time, limit);
        }

        public override IEnumerable<IDataElement> GetLimitedDataBeforeTime(ISessionInfo session, DateTime headTime, int limit)
        {
            // BuildSqlStringForDataBeforeTime throws NotSupportedException, so this call ends
            // there before any query runs.
            StringBuilder sql = BuildSqlStringForDataBeforeTime(headTime, limit);
            return ReadDataElementsFromDataBetweenTimes(sql);
        }

        /// <exception cref="ArgumentException">If <paramref name="type"/> is not <see cref="RalnoVan.Local.Wifi.ChanalyzerAccessPoint"/></exception>
        public override IEnumerable<IDataElement> GetLimitedDataBeforeTime(ISessionInfo session, DataElementType type, DateTime headTime, int limit)
        {
            if (type != DataElementType.Wifi)
            {
                throw new ArgumentException("Only ChanalyzerAccessPoints can be loaded form this datastore.", "type");
            }
            return GetLimitedDataBeforeTime(session, headTime, limit);
        }

        public override Bitmap GetSessionBitmap(int sessionId)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets the duration of the session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>The duration of the session.</returns>
        public override TimeSpan GetSessionDuration(ISessionInfo session)
        {
            // Subtracts the two store-wide timestamp queries; the session argument is not used by
            // either one.
            return GetSessionEndTime(session) - GetSessionStartTime(session);
        }

        /// <summary>
        /// Gets the session end time.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>The session end time.</returns>
        public override DateTime GetSessionEndTime(ISessionInfo session)
        {
            object timestamp = null;

            // The query is built from two fragments and does not filter by session.
            var sql = new StringBuilder();
            sql.Append(SqlCommands.SelectSessionEndTime);
            sql.Append(SqlCommands.SessionEndTimeSource);
            timestamp = ExecuteScalar(DbConnection, ItsCurrentDataPath, sql.ToString(), null);
            if (timestamp != null)
            {
                // Timestamps are kept as long values in the store format and converted back to
                // DateTime.
                return WiFiModelConvert.ConvertDateTimeFromStore((long)timestamp);
            }
            else
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Gets the session start time.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>The session start time.</returns>
        public override DateTime GetSessionStartTime(ISessionInfo session)
        {
            object timestamp = null;
            var sql = new StringBuilder();
            sql.Append(SqlCommands.SelectSessionStartTime);
            sql.Append(SqlCommands.SessionStartTimeSource);
            timestamp = ExecuteScalar(DbConnection, ItsCurrentDataPath, sql.ToString(), null);
            // A missing timestamp is converted from store value 0 here, while GetSessionEndTime
            // returns DateTime.MinValue in the same case.
            return WiFiModelConvert.ConvertDateTimeFromStore(timestamp == null ? 0 : (long)timestamp);
        }

        /// <summary>
        /// Determines whether the data store is in Recording mode. 
        /// </summary>
        /// <returns>True if the data store is in Recording mode. False if in Live mode.</returns>
        public override bool IsPlayingRecording()
        {
            // A recording counts as playing exactly when a loaded path is set, which is the same
            // test ItsCurrentDataPath uses.
            return ItsLoadedDataPath != null;
        }

        /// <summary>
        /// Writes the access points among <paramref name="data"/> to the data store in one transaction.
        /// </summary>
        /// <param name="session">The session the data belongs to.</param>
        /// <param name="data">The data elements to store.</param>
        public override void LogDataForSession(ISessionInfo session, IEnumerable<IDataElement> data)
        {
            // All inserts for the batch run inside one transaction. Non-access-point elements are
            // skipped, and so is any access point whose BSSID row or access point row cannot be
            // resolved. An exception that reaches the catch rolls the whole batch back;
            // InsertDataElement logs its own SQLite errors, so a failed data row does not undo the
            // rest of the batch.
            try
            {
                BeginTransaction(DbConnection, ItsCurrentDataPath);
                foreach (IDataElement element in data)
                {
                    ChanalyzerAccessPoint accessPoint = element as ChanalyzerAccessPoint;
                    if (accessPoint == null)
                    {
                        continue;
                    }

                    // A null hash means the BSSID was not a usable MAC address or its insert
                    // failed.
                    long? bssidHash = GetBssidHash(accessPoint);
                    if (!bssidHash.HasValue)
                    {
                        continue;
                    }

                    // The access point row references the BSSID row id; a null result means the
                    // access point had no phy type list or its insert failed.
                    long? accessPointHash = GetAccessPointHash(bssidHash.Value, accessPoint);
                    if (accessPointHash.HasValue)
                    {
                        InsertDataElement(accessPointHash.Value, accessPoint);
                    }
                }
                CommitTransaction(DbConnection, ItsCurrentDataPath);
            }
            catch (Exception ex)
            {
                RollbackTransaction(DbConnection, ItsCurrentDataPath);
                Trace.WriteLine(LogMessages.LogDataForSessionFailed + ex.ToString());
            }
        }

        public override void CreateSession(ISessionInfo session)
        {
            throw new NotSupportedException();
        }

        public override void RenameSession(ISessionInfo session)
        {
            throw new NotSupportedException();
        }

        public override void UpdateSession(ISessionInfo session)
        {
            throw new NotSupportedException();
        }

        public override void TruncateSessionData(ISessionInfo session)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Writing Data

        /// <summary>
        /// Appends the access point row id, the signal strength and the converted capture time as
        /// literal values in the insert text. A SQLite failure is logged and not rethrown, so the
        /// caller moves on to the next element.
        /// </summary>
        private void InsertDataElement(long accessPointHash, ChanalyzerAccessPoint accessPoint)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(SqlCommands.InsertDataElementStart);
            sql.Append(SqlCommands.InsertDataElementValues);
            sql.Append(accessPointHash);
            sql.Append(SqlCommands.DataElementValueSeparator);
            sql.Append(accessPoint.Value.SignalStrength);
            sql.Append(SqlCommands.DataElementValueSeparator);
            sql.Append(WiFiModelConvert.ConvertDateTimeToStore(accessPoint.Value.CaptureTime));
            sql.Append(SqlCommands.InsertDataElementEnd);

            try
            {
                ExecuteNonQuery(DbConnection, ItsCurrentDataPath, sql.ToString(), null);
            }
            catch (SQLiteException ex)
            {
                Trace.WriteLine(LogMessages.DataElementInsertFailed + ex.ToString());
            }
        }

        /// <summary>
        /// Returns the BSSID's row id, or null when the BSSID is not a MacAddress or its type is
        /// Unknown. A cache hit returns without touching the database; otherwise one command
        /// inserts the row and selects its id by the numeric MAC value, and the id is cached. A
        /// SQLite error is logged and returns null.
        /// </summary>
        private long? GetBssidHash(ChanalyzerAccessPoint accessPoint)
        {
            IRawNetworkData rawNetworkData = accessPoint.Value;
            MacAddress bssid = rawNetworkData.Bssid as MacAddress;
            if (bssid == null)
            {
                return null;
            }

            if (bssid.AddressType == RalnoVan.WiFi.Models.MacAddressType.Unknown)
            {
                return null;
            }

            // The MAC is written as decimal Int64 text, and the same text is used in both the
            // insert and the WHERE clause, so the select finds the row just written.
            string macValue = Convert.ToString(rawNetworkData.Bssid.ToInt64());
            string aliasName = string.Empty;
            // When no alias exists, TryGetValue sets aliasName to null, and appending null to the
            // StringBuilder adds nothing, so the alias value is empty.
            _DeviceHashToAliasCache.TryGetValue(bssid.DeviceHash, out aliasName);
            if (aliasName != null)
            {
                // The alias goes into the SQL text as a literal, so single quotes are doubled; for
                // example Lab's AP becomes Lab''s AP.
                aliasName = aliasName.Replace("'", "''");
            }

            long hash;
            if (_BssidToHashCache.TryGetValue(bssid, out hash))
            {
                return hash;
            }

            StringBuilder sql = new StringBuilder();
            sql.Append(SqlCommands.InsertBssidStart);
            sql.Append(SqlCommands.InsertBssidValues);
            sql.Append(macValue);
            sql.Append(SqlCommands.BssidValueSeparator);
            sql.Append(rawNetworkData.NetworkType.ToString());
            sql.Append(SqlCommands.BssidValueSeparator);
            sql.Append(aliasName);
            sql.Append(SqlCommands.InsertBssidEnd);
            sql.Append(SqlCommands.SelectBssidId);
            sql.Append(SqlCommands.SelectBssidIdFrom);
            sql.Append(SqlCommands.SelectBssidIdWhere);
            sql.Append(SqlCommands.BssidColumnEquals);
            sql.Append(macValue);
            sql.Append(SqlCommands.SelectBssidIdEnd);

            try
            {
                long id = Convert.ToInt64(ExecuteScalar(DbConnection, ItsCurrentDataPath, sql.ToString(), null), CultureInfo.InvariantCulture);
                hash = id;
                // Locked because AddAliasNameToDatabase iterates this dictionary under the same
                // lock from event handlers.
                lock (_BssidToHashCache)
                {
                    _BssidToHashCache[bssid] = id;
                }
            }
            catch (SQLiteException ex)
            {
                Trace.WriteLine(LogMessages.BssidInsertFailed + ex.ToString());
                return null;
            }
            return hash;
        }

        private string GetStoreTableName()
        {
            return Schema.StoreTableName;
        }

        /// <summary>
        /// Returns the row id of the access point, or null when its phy type list is empty or the
        /// insert fails. A matching cached entry is reused; otherwise one parameterized command
        /// inserts the row and selects the last inserted id, and the result is cached under this
        /// access point.
        /// </summary>
        private long? GetAccessPointHash(long bssidHash, ChanalyzerAccessPoint accessPoint)
        {
            long? accessPointHash = null;
            IRawNetworkData rawNetworkData = accessPoint.Value;
            PhyTypeSettings phyTypeSettings = rawNetworkData.PhyTypeSettings;
            // Rows are never written with an empty phy type list, which
            // ReadPhyTypeSettingsFromColumns depends on because it parses every list entry as an
            // integer.
            if (string.IsNullOrEmpty(phyTypeSettings.PhyTypeList))
            {
                return null;
            }

            if (TryGetCachedAccessPointHash(accessPoint, out accessPointHash))
            {
                return accessPointHash;
            }

            StringBuilder sql = new StringBuilder();
            sql.Append(SqlCommands.InsertAccessPoint);
            sql.Append(SqlCommands.InsertAccessPointValues);
            // The insert and the select of the last row id run as one command, so the id returned
            // is the one for this insert.
            sql.Append(SqlCommands.SelectLastAccessPointId);
            WlanAuthentication authentication = WiFiModelConvert.ToWlanAuthentication(rawNetworkData.Security);
            WlanEncryption encryption = WiFiModelConvert.ToWlanEncryption(rawNetworkData.Security);

            List<SQLiteParameter> parameters = new List<SQLiteParameter>();
            parameters.Add(new SQLiteParameter(SqlCommands.AccessPointParameters.BssidHash, bssidHash));
            parameters.Add(new SQLiteParameter(SqlCommands.AccessPointParameters.Ssid, rawNetworkData.Ssid));
            parameters.Add(new SQLiteParameter(SqlCommands.AccessPointParameters.MaxDataRate, phyTypeSettings.MaxDataRate));
            parameters.Add(new SQLiteParameter(SqlCommands.AccessPointParameters.SpatialStreams, phyTypeSettings.SpatialStreams));
            parameters.Add(new SQLiteParameter(SqlCommands.AccessPointParameters.ShortGuardInterval, phyTypeSettings.ShortGuardInterval));
            parameters.Add(new SQLiteParameter(SqlCommands.AccessPointParameters.Band, phyTypeSettings.Band));
            parameters.Add(new SQLiteParameter(SqlCommands.AccessPointParameters.ChannelWidth, phyTypeSettings.ChannelWidth));
            parameters.Add(new SQLiteParameter(SqlCommands.AccessPointParameters.PhyType, phyTypeSettings.PhyType));
            parameters.Add(new SQLiteParameter(SqlCommands.AccessPointParameters.Capabilities, phyTypeSettings.Capabilities));
            parameters.Add(new SQLiteParameter(SqlCommands.AccessPointParameters.PhyTypeList, phyTypeSettings.PhyTypeList));
            parameters.Add(new SQLiteParameter(SqlCommands.AccessPointParameters.Encryption, encryption));
            parameters.Add(new SQLiteParameter(SqlCommands.AccessPointParameters.Authentication, authentication));

            SQLiteParameter informationElementsParameter;
            // Missing information elements are stored as NULL. ReadPhyTypeSettings then falls back
            // to the columns only and supplies an empty array.
            if (rawNetworkData.InformationElements == null)
            {
                informationElementsParameter = new SQLiteParameter(SqlCommands.AccessPointParameters.InformationElements, DBNull.Value);
            }
            else
            {
                // Non-null information elements are bound as binary with the size from
                // Schema.InformationElementsSize.
                informationElementsParameter = new SQLiteParameter(SqlCommands.AccessPointParameters.InformationElements, DbType.Binary, Schema.InformationElementsSize);
                informationElementsParameter.Value = rawNetworkData.InformationElements;
            }
            parameters.Add(informationElementsParameter);

            try
            {
                long hash = Convert.ToInt64(ExecuteScalar(DbConnection, ItsCurrentDataPath, sql.ToString(), parameters), CultureInfo.InvariantCulture);
                accessPointHash = hash;
                _AccessPointToHashCache[accessPoint] = hash;
            }
            catch (SQLiteException ex)
            {
                // On failure accessPointHash is still null, so the caller skips this element.
                Trace.WriteLine(LogMessages.AccessPointInsertFailed + ex.ToString());
            }
            return accessPointHash;
        }

        /// <summary>
        /// Scans every cached entry in turn. A match needs equal BSSID, SSID and security text, and
        /// then equal max data rate, spatial streams, short guard interval, band and phy type, plus
        /// phy type and frequency lists of the same length whose items all appear in the cached
        /// lists. Channel width and capabilities are not compared. For example, frequencies 2412
        /// and 2437 match 2437 and 2412, because order is ignored.
        /// </summary>
        private bool TryGetCachedAccessPointHash(ChanalyzerAccessPoint accessPoint, out long? hash)
        {
            IRawNetworkData rawNetworkData = accessPoint.Value;
            bool found = false;
            // The out value is 0 on a miss; callers go by the returned bool.
            hash = 0;

            foreach (KeyValuePair<ChanalyzerAccessPoint, long> entry in _AccessPointToHashCache)
            {
                IRawNetworkData cachedNetworkData = entry.Key.Value;
                if (!rawNetworkData.Bssid.Equals(cachedNetworkData.Bssid)
                    || !string.Equals(rawNetworkData.Ssid, cachedNetworkData.Ssid)
                    || !string.Equals(rawNetworkData.Security, cachedNetworkData.Security))
                {
                    continue;
                }

                PhyTypeSettings phyTypeSettings = rawNetworkData.PhyTypeSettings;
                PhyTypeSettings cachedSettings = cachedNetworkData.PhyTypeSettings;
                if (phyTypeSettings.MaxDataRate.Equals(cachedSettings.MaxDataRate)
                    && phyTypeSettings.SpatialStreams.Equals(cachedSettings.SpatialStreams)
                    && phyTypeSettings.ShortGuardInterval.Equals(cachedSettings.ShortGuardInterval)
                    && phyTypeSettings.Band == cachedSettings.Band
                    && phyTypeSettings.PhyType.Equals(cachedSettings.PhyType)
                    && phyTypeSettings.PhyTypes.Count == cachedSettings.PhyTypes.Count
                    && !phyTypeSettings.PhyTypes.Any(phyType => !cachedSettings.PhyTypes.Contains(phyType))
                    && phyTypeSettings.Frequencies.Count == cachedSettings.Frequencies.Count
                    && !phyTypeSettings.Frequencies.Any(frequency => !cachedSettings.Frequencies.Contains(frequency)))
                {
                    found = true;
                    hash = entry.Value;
                    break;
                }
            }
            return found;
        }
        #endregion

        #region Data Store Checks

        /// <summary>
        /// Opens the file for reading and closes it at once. Any IOException, including a missing
        /// file, returns false; other exceptions propagate to the caller.
        /// </summary>
        private bool IsDataStoreAccessible(string dataPath)
        {
            try
            {
                using (new FileStream(dataPath, FileMode.Open, FileAccess.Read))
                {
                }
            }
            catch (IOException ex)
            {
                Trace.WriteLine(ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Counts the store's tables. If the first query throws anything, the fallback query is
        /// tried, and an exception from the fallback propagates. A count of zero means the file has
        /// no content.
        /// </summary>
        private bool HasDataStoreContent(string dataPath)
        {
            int count;
            try
            {
                count = Convert.ToInt32(ExecuteScalar(DbConnection, dataPath, SqlCommands.CountDataStoreTables, null), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                count = Convert.ToInt32(ExecuteScalar(DbConnection, dataPath, SqlCommands.CountDataStoreTablesFallback, null), CultureInfo.InvariantCulture);
            }
            return count != 0;
        }

        private bool IsSqliteDataStore(string dataPath)
        {
            try
            {
                string header;
                using (FileStream stream = new FileStream(dataPath, FileMode.Open, FileAccess.Read))
                {
                    // BinaryReader decodes characters as UTF-8 by default. A file shorter than the
                    // header leaves the rest of the buffer as '\0', so the comparison fails.
                    BinaryReader reader = new BinaryReader(stream);
                    char[] buffer = new char[Schema.SqliteHeaderLength];
                    reader.Read(buffer, 0, Schema.SqliteHeaderLength);
                    header = new string(buffer);
                }
                return header == Schema.SqliteHeader;
            }
            catch (IOException ex)
            {
                Trace.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Collects every index name first and closes the reader before any reindex runs on the
        /// same connection. A SQLite error returns false, which VerifyDataStoreIntegrity only logs
        /// as a warning.
        /// </summary>
        private bool ReindexDataStore(string dataPath)
        {
            try
            {
                DbDataReader reader = ExecuteReader(DbConnection, dataPath, SqlCommands.SelectIndexNames, null);
                IList<string> indexNames = new List<string>();
                while (reader.Read() && reader.HasRows)
                {
                    indexNames.Add(reader[Schema.SqliteMaster.Name].ToString());
                }
                reader.Close();

                foreach (string indexName in indexNames)
                {
                    Reindex(DbConnection, dataPath, indexName);
                }
                return true;
            }
            catch (SQLiteException ex)
            {
                Trace.WriteLine(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Checks a datastore, upgrades it when it has an older version and makes it the loaded datastore.
        /// </summary>
        /// <param name="dataPath">the path to the datastore</param>
        /// <returns>True if the datastore at <paramref name="dataPath"/> can be used</returns>
        public override bool VerifyDataStoreIntegrity(string dataPath)
        {
            // Runs validation, then reads the version, rejects unsupported versions, upgrades
            // older ones, reindexes, and raises InProgress and Complete around that work. Any
            // exception shows a message that suggests deleting the store and returns false,
            // leaving the loaded path unchanged. Only on success does the store become the loaded
            // one.
            try
            {
                if (!TestForValidDatabase(dataPath))
                {
                    return false;
                }

                DataStoreStateChangeEvent.Invoke(this, DataStoreStateEventArgs.CreateEventArgs(DataStoreStateEventArgs.DataStoreActivity.VerifyingDataStore,
                                                                                               DataStoreStateEventArgs.DataStoreActivityState.InProgress));
                string version = GetDataStoreVersion(dataPath);

                // For example, Version11 is not current but is in the upgradable list, so it goes
                // on to the upgrade; a null or unknown version is rejected here.
                if (version != DataStoreVersions.Current && !_UpgradableVersions.Contains(version))
                {
                    _EventAggregator.GetEvent<NotifyUserEvent>().Raise(new ErrorMessageEventArgs(WifiString.Error_DataStore_Unsupported_Version, WifiString.Error_DataStore_Title));
                    return false;
                }

                if (version != DataStoreVersions.Current)
                {
                    // Upgrade failures rethrow from PerformDatabaseUpdateUsingUpdateCommand and
                    // end in the catch below.
                    UpgradeDataStore(dataPath, version);
                }

                if (!ReindexDataStore(dataPath))
                {
                    Trace.TraceWarning(LogMessages.ReindexFailed);
                }

                DataStoreStateChangeEvent.Invoke(this, DataStoreStateEventArgs.CreateEventArgs(DataStoreStateEventArgs.DataStoreActivity.VerifyingDataStore,
                                                                                               DataStoreStateEventArgs.DataStoreActivityState.Complete));
            }
            catch (Exception)
            {
                _EventAggregator.GetEvent<NotifyUserEvent>().Raise(new ErrorMessageEventArgs(
                    string.Concat(WifiString.Error_DataStore_Failed_Verification, WifiString.Message_Separator, WifiString.Error_DataStore_Delete_Suggestion),
                    WifiString.Error_DataStore_Title));
                return false;
            }

            // Switching the path changes ItsCurrentDataPath for every later query, and the cached
            // row ids refer to the previous file, so both id caches are cleared.
            ItsLoadedDataPath = dataPath;
            _BssidToHashCache.Clear();
            _AccessPointToHashCache.Clear();
            // Runs after the path switch, so the aliases are read from the newly loaded store.
            LoadAliasNames();
            return true;
        }
        #endregion

        /// <summary>
        /// Grab our SSID aliases from the current datastore
        /// </summary>
        private void LoadAliasNames()
        {
            // Replaces the dictionary rather than clearing it, so a dictionary handed out earlier
            // through the aggregator event is not changed.
            _DeviceHashToAliasCache = new Dictionary<ulong, string>();
            const string selectAllAliasDevicesQuery = "SELECT deviceHash, name FROM WifiData.deviceAliasTable";

            try
            {
                DbDataReader reader = ExecuteReader(DbConnection, ItsCurrentDataPath, selectAllAliasDevicesQuery, null);
                // A null reader returns early, so no NewAliasCollectionEvent is raised in that
                // case.
                if (reader == null)
                {
                    return;
                }

                while (reader.Read())
                {
                    // The device hash is stored as signed long text and is reinterpreted as
                    // unsigned through MacAddress, which gives the key form used by alias events.
                    ulong deviceHash = new MacAddress((ulong)long.Parse(reader[Schema.DeviceAliasTable.DeviceHash].ToString())).ToUInt64();
                    string name = reader[Schema.DeviceAliasTable.DeviceName].ToString();
                    _DeviceHashToAliasCache[deviceHash] = name;
                }
                reader.Close();
            }
            catch (SQLiteException exception)
            {
                Trace.WriteLine(exception.ToString());
            }
            catch (NullReferenceException ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            // This instance is itself subscribed to NewAliasCollectionEvent, so
            // HandleNewAliasCollectionEvent copies this collection and writes each alias to the
            // cached BSSIDs.
            _EventAggregator.GetEvent<NewAliasCollectionEvent>().Raise(new NewAliasCollectionEventArgs(_DeviceHashToAliasCache));
        }

        /// <summary>
        /// Prepares the live data store and switches back from a loaded recording.
        /// </summary>
        public override void ReInitializeLiveDataStore()
        {
            // Creates the store table and index on the live path, then clears the loaded path so
            // queries return to the live store, and drops the id caches that belonged to the
            // recording.
            InitializeDataStoreSchema(ItsLiveDataPath);
            ItsDataStoreInitializedFlag = true;
            ItsLoadedDataPath = null;
            _BssidToHashCache.Clear();
            _AccessPointToHashCache.Clear();
        }

        /// <summary>
        /// Builds one command that creates the store table, with its key clause upper-cased,
        /// followed by its index, and runs it against the given path.
        /// </summary>
        private void InitializeDataStoreSchema(string dataPath)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append(SqlCommands.CreateStoreTableStart);
            sql.Append(GetStoreTableName());
            sql.Append(SqlCommands.CreateStoreTableColumns);
            sql.Append(SqlCommands.CreateStoreTableKey.ToUpper(CultureInfo.InvariantCulture));
            sql.Append(SqlCommands.CreateStoreTableEnd);
            sql.Append(SqlCommands.CreateStoreIndexStart);
            sql.Append(SqlCommands.CreateStoreIndexColumns);
            sql.Append(SqlCommands.CreateStoreIndexEnd);
            ExecuteNonQuery(DbConnection, dataPath, sql.ToString(), null);
        }

        #region Session Methods

        /// <summary>
        /// Builds a command to get all <see cref="IDataElement"/>s for a specified time period
        /// </summary>
        /// <param name="tailTime">The earliest a returned <see cref="IDataElement"/> can occur</param>
        /// <param name="headTime">The latest a returned <see cref="IDataElement"/> can occur</param>
        /// <returns>A <see cref="StringBuilder"/> containing the SQlite command.</returns>
        private StringBuilder BuildSqlStringForTimeRange(DateTime tailTime, DateTime headTime)
        {
            // A reversed range is replaced by the last DefaultTimeRangeSeconds ending now; for
            // example, a tail of 10:05 and a head of 10:00 becomes now minus that span through
            // now.
            if (tailTime > headTime)
            {
                headTime = DateTime.Now;
                tailTime = headTime - TimeSpan.FromSeconds(Schema.DefaultTimeRangeSeconds);
            }

            StringBuilder sql = new StringBuilder();
            sql.Append(SqlCommands.SelectDataElementColumns);
            sql.Append(SqlCommands.SelectDataElementJoins);
            sql.Append(SqlCommands.FromDataElements);
            sql.Append(SqlCommands.WhereTimestampBetween);
            // Both bounds are converted to the store's long format and placed around the BETWEEN
            // separator, so the range includes both ends.
            long storeTime = WiFiModelConvert.ConvertDateTimeToStore(tailTime);
            string tail = storeTime.ToString();
            string separator = SqlCommands.BetweenAnd;
            storeTime = WiFiModelConvert.ConvertDateTimeToStore(headTime);
            sql.Append(string.Concat(tail, separator, storeTime.ToString()));
            sql.Append(SqlCommands.OrderByTimestamp);
            return sql;
        }

        private StringBuilder BuildSqlStringForDataAfterTime(DateTime tailTime, int limit)
        {
            throw new NotSupportedException();
        }

        private StringBuilder BuildSqlStringForDataBeforeTime(DateTime headTime, int limit)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Read From Queue

        /// <summary>
        /// A DBNull or unparsable column yields NetworkType.Any. TryParse accepts a member name or
        /// numeric text and is case-sensitive here.
        /// </summary>
        private NetworkType ReadNetworkType(DbDataReader reader)
        {
            object value = reader[Schema.DataElementsTable.NetworkType];
            NetworkType networkType;
            if (!(value is DBNull) && System.Enum.TryParse<NetworkType>(value.ToString(), false, out networkType))
            {
                return networkType;
            }
            networkType = NetworkType.Any;
            return networkType;
        }

        /// <summary>
        /// Without information elements, the settings come from the columns and the out array is
        /// empty, not null. With them, the settings are parsed from the bytes and any gaps are
        /// filled from the columns: a zero max rate takes the rate, streams and guard interval; an
        /// Unknown or None phy type takes the width, supported types, phy type and frequencies; an
        /// Unknown band and an empty standard are filled the same way.
        /// </summary>
        private PhyTypeSettings ReadPhyTypeSettings(DbDataReader reader, out byte[] informationElements)
        {
            object value = reader[Schema.DataElementsTable.InformationElements];
            if (value is DBNull)
            {
                informationElements = new byte[0];
                return ReadPhyTypeSettingsFromColumns(reader);
            }

            informationElements = (byte[])value;
            PhyTypeSettings settings = PhyTypeSettings.FromInformationElements((byte[])value);
            PhyTypeSettings columnSettings = ReadPhyTypeSettingsFromColumns(reader);

            if (settings.MaxDataRate == 0u)
            {
                settings.MaxDataRate = columnSettings.MaxDataRate;
                settings.SpatialStreams = columnSettings.SpatialStreams;
                settings.ShortGuardInterval = columnSettings.ShortGuardInterval;
            }

            if (settings.PhyType == WlanPhyType.Unknown || settings.PhyType == WlanPhyType.None)
            {
                settings.ChannelWidth = columnSettings.ChannelWidth;
                settings.ItsSupportedPhyTypes = columnSettings.PhyTypes.ToList();
                settings.ItsPhyType = columnSettings.PhyType;
                settings.Frequencies = columnSettings.Frequencies.ToList();
            }

            if (settings.Band == ChannelBand.Unknown)
            {
                settings.Band = columnSettings.Band;
            }

            if (string.IsNullOrEmpty(settings.Standard))
            {
                settings.Standard = columnSettings.Standard;
            }
            return settings;
        }

        private PhyTypeSettings ReadPhyTypeSettingsFromColumns(DbDataReader reader)
        {
            PhyTypeSettings settings = new PhyTypeSettings();
            settings.MaxDataRate = Convert.ToUInt32(reader[Schema.DataElementsTable.MaxDataRate], CultureInfo.InvariantCulture);
            settings.SpatialStreams = Convert.ToUInt32(reader[Schema.DataElementsTable.SpatialStreams], CultureInfo.InvariantCulture);
            // The guard interval is stored as an integer, and only 1 means true.
            settings.ShortGuardInterval = Convert.ToInt32(reader[Schema.DataElementsTable.ShortGuardInterval], CultureInfo.InvariantCulture) == 1;
            settings.Band = (ChannelBand)(int)Convert.ToUInt32(reader[Schema.DataElementsTable.Band], CultureInfo.InvariantCulture);
            settings.ChannelWidth = (ChannelWidthSupport)Convert.ToInt32(reader[Schema.DataElementsTable.ChannelWidth], CultureInfo.InvariantCulture);
            settings.ItsPhyType = (WlanPhyType)Convert.ToInt32(reader[Schema.DataElementsTable.PhyType], CultureInfo.InvariantCulture);

            // Every entry of the separated list is parsed as an integer phy type, so an empty
            // column would throw FormatException.
            List<string> phyTypeValues = reader[Schema.DataElementsTable.PhyTypeList].ToString().Split(Schema.ListSeparator).ToList();
            settings.PhyTypes.AddRange(phyTypeValues
                .Select(phyTypeValue => int.Parse(phyTypeValue, CultureInfo.InvariantCulture))
                .Select(phyType => (WlanPhyType)phyType));

            List<string> frequencyValues = reader[Schema.DataElementsTable.Frequencies].ToString().Split(Schema.ListSeparator).ToList();
            // Splitting an empty column gives one empty string, which is detected through the
            // first entry and turned into an empty list; a column with two values gives two
            // doubles.
            settings.Frequencies = !string.IsNullOrEmpty(frequencyValues[0])
                ? frequencyValues.ConvertAll(frequency => double.Parse(frequency, CultureInfo.InvariantCulture))
                : new List<double>();
            return settings;
        }

        /// <summary>
        /// Retrieves the access points selected by <paramref name="sql"/>.
        /// </summary>
        /// <param name="sql">String builder with sql statements</param>
        /// <returns>An enumerable of <see cref="IDataElement"/>.</returns>
        private IEnumerable<IDataElement> ReadDataElementsFromDataBetweenTimes(StringBuilder sql)
        {
            // Runs under the connection's SyncRoot, which UpgradeDataStore also holds, so reads
            // never overlap an upgrade. Each row becomes raw network data built with fixed
            // constant arguments, and rows whose BSSID and capture time are already in
            // _WiFiModelCache are left out.
            List<IDataElement> deviceList = new List<IDataElement>();

            lock (DbConnection.SyncRoot)
            {
                try
                {
                    using (DbDataReader reader = ExecuteReader(DbConnection, ItsCurrentDataPath, sql.ToString(), null))
                    {
                        // Reading stops at the first call that finds no row.
                        while (reader.Read() && reader.HasRows)
                        {
                            byte[] informationElements;
                            PhyTypeSettings phyTypeSettings = ReadPhyTypeSettings(reader, out informationElements);
                            NetworkType networkType = ReadNetworkType(reader);
                            WlanEncryption encryption = (WlanEncryption)System.Enum.Parse(typeof(WlanEncryption), reader[Schema.DataElementsTable.Encryption].ToString());
                            string ssid = reader[Schema.DataElementsTable.Ssid].ToString();
                            string security = WiFiModelConvert.ToSecurityString((WlanAuthentication)System.Enum.Parse(typeof(WlanAuthentication), reader[Schema.DataElementsTable.Authentication].ToString()), encryption);
                            // The BSSID is stored as signed long text and is turned back into MAC
                            // bytes through its unsigned value.
                            byte[] bssid = new MacAddress((ulong)long.Parse(reader[Schema.DataElementsTable.Bssid].ToString())).GetBytes();
                            int channel = Convert.ToInt32(reader[Schema.DataElementsTable.Channel], CultureInfo.InvariantCulture);
                            DateTime captureTime = WiFiModelConvert.ConvertDateTimeFromStore((long)reader[Schema.DataElementsTable.Timestamp]);

                            var rawNetworkData = NewRawNetworkData(captureTime,
                                                                    bssid,
                                                                    ssid,
                                                                    security,
                                                                    0,
                                                                    channel,
                                                                    networkType,
                                                                    phyTypeSettings,
                                                                    informationElements,
                                                                    100,
                                                                    false);

                            // The key pairs the BSSID text with the capture time, which gives one
                            // entry per observation.
                            var key = new Tuple<string, DateTime>(rawNetworkData.Bssid.ToString(), captureTime);
                            if (!_WiFiModelCache.ContainsKey(key))
                            {
                                ChanalyzerAccessPoint accessPoint = new ChanalyzerAccessPoint(rawNetworkData);
                                deviceList.Add(accessPoint);
                                _WiFiModelCache[key] = accessPoint;
                            }
                        }
                        reader.Close();
                    }
                }
                catch (FormatException ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
                catch (OverflowException ovro)
                {
                    Trace.WriteLine(ovro.ToString());
                }
                catch (AccessViolationException aex)
                {
                    Trace.WriteLine(aex.ToString());
                }
                catch (NullReferenceException nre)
                {
                    Trace.WriteLine(nre.ToString());
                }
                catch (InvalidOperationException ioe)
                {
                    Trace.WriteLine(ioe.ToString());
                }
                catch (InvalidCastException ice)
                {
                    Trace.WriteLine(ice.ToString());
                }
                catch (SQLiteException exception)
                {
                    Trace.WriteLine(exception.ToString());
                    _EventAggregator.GetEvent<NotifyUserEvent>().Raise(new ErrorMessageEventArgs(exception.ToString(), exception.ResultCode.ToString()));
                }
            }

            return deviceList;
        }

        #endregion//ReadFromQueue

        #region Internal Methods

        /// <summary>
        /// Creates the caches, makes sure the live data folder exists and subscribes to alias events.
        /// </summary>
        private void InitializeCaches()
        {
            _BssidToHashCache = new Dictionary<IMacAddress, long>();
            _AccessPointToHashCache = new Dictionary<ChanalyzerAccessPoint, long>();
            _DeviceHashToAliasCache = new Dictionary<ulong, string>();
            _WiFiModelCache = new Dictionary<Tuple<string, DateTime>, ChanalyzerAccessPoint>();

            // GetDirectoryName returns null for a root path, which is rejected, because the live
            // store file needs a containing folder.
            string liveDataDirectory = Path.GetDirectoryName(ItsLiveDataPath);
            if (liveDataDirectory == null)
            {
                throw new InvalidOperationException(WifiString.Error_DataStore_Invalid_Path);
            }

            if (!Directory.Exists(liveDataDirectory))
            {
                // Creates the folder so the store file can be created inside it.
                Directory.CreateDirectory(liveDataDirectory);
            }

            SubscribeToEvents();
        }

        /// <summary>
        /// This subscribes this WifiSqlStore to aggregated events.
        /// </summary>
        private void SubscribeToEvents()
        {
            // The tokens are kept so that Dispose can unsubscribe.
            _NewAliasCollectionEventSubscription = _EventAggregator.GetEvent<NewAliasCollectionEvent>().Subscribe(HandleNewAliasCollectionEvent);
            _AliasModifiedEventSubscription = _EventAggregator.GetEvent<AliasModifiedEvent>().Subscribe(ModifyAliasHashesAndNames);
        }

        /// <summary>
        /// Unsubscribes this WifiSqlStore from event aggregator events.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            _EventAggregator.GetEvent<NewAliasCollectionEvent>().TryUnsubscribe(_NewAliasCollectionEventSubscription);
            _EventAggregator.GetEvent<AliasModifiedEvent>().TryUnsubscribe(_AliasModifiedEventSubscription);
        }

        /// <summary>
        /// Update the cached alias for a device and write it to the stored BSSIDs of that device.
        /// </summary>
        /// <param name="eventArgs">The EventArgs data from this event.</param>
        private void ModifyAliasHashesAndNames(AliasModifiedEventArgs eventArgs)
        {
            // Handles four cases. An existing alias with the same name changes nothing. An
            // existing alias with a new name is updated. An existing alias set to an empty name is
            // removed from the cache but still written, so the stored rows are cleared. A new
            // device with an empty name is ignored. For example, an entry with Lab followed by an
            // event with an empty name removes the entry and writes empty text to that device's
            // BSSID rows.
            ulong hash = eventArgs.DeviceHash;
            string name = eventArgs.Name;

            if (_DeviceHashToAliasCache.ContainsKey(hash))
            {
                if (string.Equals(_DeviceHashToAliasCache[hash], name))
                {
                    return;
                }

                _DeviceHashToAliasCache[hash] = name;

                if (string.IsNullOrEmpty(name))
                {
                    _DeviceHashToAliasCache.Remove(hash);
                }
            }
            else
            {
                if (string.IsNullOrEmpty(name))
                {
                    return;
                }

                _DeviceHashToAliasCache.Add(hash, name);
            }

            AddAliasNameToDatabase(hash, name);
        }

        private void HandleNewAliasCollectionEvent(NewAliasCollectionEventArgs eventArgs)
        {
            // Copies the event's dictionary instead of keeping a reference to it.
            _DeviceHashToAliasCache = new Dictionary<ulong, string>(eventArgs.DeviceAliases);

            foreach (KeyValuePair<ulong, string> entry in _DeviceHashToAliasCache)
            {
                AddAliasNameToDatabase(entry.Key, entry.Value);
            }
        }

        /// <summary>
        /// Writes an alias name to every stored BSSID of a device.
        /// </summary>
        /// <param name="deviceHash">UID for the device.</param>
        /// <param name="name">The name of the device.</param>
        private void AddAliasNameToDatabase(ulong deviceHash, string name)
        {
            // Only BSSIDs in _BssidToHashCache are updated, meaning those resolved since the cache
            // was last cleared. Each matching BSSID gets its own parameterized update, and the
            // lock is shared with GetBssidHash.
            lock (_BssidToHashCache)
            {
                foreach (KeyValuePair<IMacAddress, long> entry in _BssidToHashCache)
                {
                    if (entry.Key.DeviceHash == deviceHash)
                    {
                        IList<DbParameter> parameters = new List<DbParameter>();
                        parameters.Add(new SQLiteParameter(SqlCommands.AliasNameParameter, name));
                        parameters.Add(new SQLiteParameter(SqlCommands.BssidHashParameter, entry.Value));
                        ExecuteNonQuery(DbConnection, ItsCurrentDataPath, SqlCommands.UpdateBssidAlias, parameters);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the store next to itself with the backup suffix. A failed copy raises Failed, but
        /// UpgradeDataStore goes on with the upgrade afterwards.
        /// </summary>
        private void BackUpDataStore(string dataPath)
        {
            DataStoreStateChangeEvent.Invoke(this, DataStoreStateEventArgs.CreateEventArgs(DataStoreStateEventArgs.DataStoreActivity.BackingUpDataStore,
                                                                                           DataStoreStateEventArgs.DataStoreActivityState.InProgress));
            DataStoreStateChangeEvent.Invoke(this, DataStoreHelper.TryCopyFile(dataPath, dataPath + Schema.BackupFileSuffix, false)
                ? DataStoreStateEventArgs.CreateEventArgs(DataStoreStateEventArgs.DataStoreActivity.BackingUpDataStore, DataStoreStateEventArgs.DataStoreActivityState.Complete)
                : DataStoreStateEventArgs.CreateEventArgs(DataStoreStateEventArgs.DataStoreActivity.BackingUpDataStore, DataStoreStateEventArgs.DataStoreActivityState.Failed));
        }

        /// <summary>
        /// Runs the passed-in upgrade and rolls it back if it fails.
        /// </summary>
        /// <param name="dataAbstract">The upgrade to run.</param>
        private void PerformDatabaseUpdateUsingUpdateCommand(AbstractDatabaseUpgrade dataAbstract)
        {
            // Registering relays the upgrade's own progress events. On failure, Failed is raised,
            // the upgrade is rolled back and the exception is rethrown to
            // VerifyDataStoreIntegrity.
            RegisterListeners(dataAbstract);

            try
            {
                dataAbstract.ExecuteUpgrade();
            }
            catch
            {
                DataStoreStateChangeEvent.Invoke(this, DataStoreStateEventArgs.CreateEventArgs(DataStoreStateEventArgs.DataStoreActivity.UpgradingDataStore, DataStoreStateEventArgs.DataStoreActivityState.Failed));
                dataAbstract.RollbackUpgrade();
                throw;
            }
            UnregisterListeners(dataAbstract);
        }

        private void RegisterListeners(AbstractDatabaseUpgrade dataAbstract)
        {
            dataAbstract.DataStoreStateChangeEvent.Register(new EventHandler<DataStoreStateEventArgs>(NotifyForBodyCommands));
        }

        private void UnregisterListeners(AbstractDatabaseUpgrade dataAbstract)
        {
            dataAbstract.DataStoreStateChangeEvent.Unregister(new EventHandler<DataStoreStateEventArgs>(NotifyForBodyCommands));
        }

        /// <summary>
        /// Backs up a datastore and upgrades it step by step to the current version.
        /// </summary>
        /// <param name="dataPath">The datastore to upgrade.</param>
        /// <param name="version">The version of the datastore.</param>
        private void UpgradeDataStore(string dataPath, string version)
        {
            // Holds SyncRoot for the whole upgrade and backs the file up before any step. Each
            // step returns the next version, so the checks below chain: for example, Version9 runs
            // the 10-to-11 step with isVersion9 true, and then the 11-to-12, 12-to-13 and 13-to-14
            // steps; Version12 starts at the 12-to-13 step.
            lock (DbConnection.SyncRoot)
            {
                BackUpDataStore(dataPath);
                DataStoreStateChangeEvent.Invoke(this, DataStoreStateEventArgs.CreateEventArgs(DataStoreStateEventArgs.DataStoreActivity.UpgradingDataStore, DataStoreStateEventArgs.DataStoreActivityState.InProgress));

                if (version == DataStoreVersions.Version9 || version == DataStoreVersions.Version10)
                {
                    version = UpgradeToVersion11(dataPath, version == DataStoreVersions.Version9);
                }

                if (version == DataStoreVersions.Version11)
                {
                    version = UpgradeToVersion12(dataPath);
                }

                if (version == DataStoreVersions.Version12)
                {
                    version = UpgradeToVersion13(dataPath);
                }

                // This last step returns no version, so nothing after it depends on the version
                // value.
                if (version == DataStoreVersions.Version13)
                {
                    PerformDatabaseUpdateUsingUpdateCommand(new DatabaseUpgrade13To14(dataPath, DbConnection));
                }

                DataStoreStateChangeEvent.Invoke(this, DataStoreStateEventArgs.CreateEventArgs(DataStoreStateEventArgs.DataStoreActivity.UpgradingDataStore, DataStoreStateEventArgs.DataStoreActivityState.Complete));
            }
        }

        private string UpgradeToVersion12(string dataPath)
        {
            PerformDatabaseUpdateUsingUpdateCommand(new DatabaseUpgrade11To12(dataPath, DbConnection));
            return DataStoreVersions.Version12;
        }

        private string UpgradeToVersion11(string dataPath, bool isVersion9)
        {
            PerformDatabaseUpdateUsingUpdateCommand(new DatabaseUpgrade10To11(dataPath, DbConnection, isVersion9));
            return DataStoreVersions.Version11;
        }

        private string UpgradeToVersion13(string dataPath)
        {
            PerformDatabaseUpdateUsingUpdateCommand(new DatabaseUpgrade12To13(dataPath, DbConnection, false));
            return DataStoreVersions.Version13;
        }

        /// <summary>
        /// Relays an upgrade object's event unchanged, keeping that object as the source.
        /// </summary>
        private void NotifyForBodyCommands(object source, DataStoreStateEventArgs e)
        {
            DataStoreStateChangeEvent.Invoke(source, e);
        }
        #endregion
    }
}
