/*
 * Records and reads sweep-device sessions and their recordings in a SQLite file, sending every
 * statement through an injected IDataStoreConnection together with ItsCurrentDataPath.
 * ReInitializeDatabase points the store at a file; CreateSession then adds a device row, a
 * calibration row and a session row only when the in-memory lists and dictionaries show them
 * missing. The read methods build a parameterized query and a list of parameters, then turn the
 * rows into SweepDataElement objects or per-session dictionaries. Readers hold the connection's
 * ItsQueryLock while they run, and errors are mostly traced rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.Tonic.Common.Utilities;
using RalnoVan.WiSpy.Enums;
using IDataStoreConnection = RalnoVan.Model.Interface.IDataStoreConnection;

namespace RalnoVan.SweepDeviceSqlStore.Services
{
    [Export(typeof(ISqlStore))]
    public partial class SweepDeviceSQLiteStore : ISqlStore
    {
        #region Class Member Variables

        private const string DATAMODEL_VERSION = "1.5";
        private const string DATA_STORE_FORMAT = "WiSpy";
        /// <summary>
        /// Looked up by serial number in CreateSession to find an existing device name row id; no
        /// code here adds to it.
        /// </summary>
        private IDictionary<string, long> ItsTimestamps;
        /// <summary>
        /// Maps device name to the device_names row id that InsertDeviceNameRecord gets back from
        /// its insert.
        /// </summary>
        private IDictionary<string, long> ItsDeviceNames;
        /// <summary>
        /// Known calibration settings, matched in CreateSession on resolution, readings per sweep
        /// and start frequency; each entry's Timestamp is written as calibration_settings_id.
        /// </summary>
        private List<SweepRecord> ItsCalibrationSettings;
        /// <summary>
        /// Ids of sessions that already have a data_sessions row, so CreateSession inserts each id
        /// at most once.
        /// </summary>
        private List<int> ItsSessionsWithSettings;

        public IDataStoreConnection ItsDataStoreConnection { get; set; }
        public string ItsCurrentDataPath { get; set; }

        #endregion

        /// <summary>
        /// MEF builds this export through this constructor and supplies the shared connection.
        /// </summary>
        [ImportingConstructor]
        public SweepDeviceSQLiteStore(IDataStoreConnection dataStoreConnection)
        {
            ItsDataStoreConnection = dataStoreConnection;
        }

        /// <summary>
        /// Creates the specified database file directory if it doesn't exist.
        /// </summary>
        /// <param name="databasePath"></param>
        private void PrepareDatabaseFile(string databasePath)
        {
            try
            {
                // For a root path GetDirectoryName gives null, so no directory can be created and
                // the failure is reported.
                string databaseDirectory = Path.GetDirectoryName( databasePath );
                if ( databaseDirectory == null )
                {
                    throw new FileNotFoundException( "Directory not found for database file:" );
                }

                if (!Directory.Exists(databaseDirectory))
                {
                    Directory.CreateDirectory(databaseDirectory);
                }
            }
            catch (Exception e)
            {
                // Every failure, including the FileNotFoundException thrown just above, is only
                // traced, so the caller gets no sign that the directory is missing.
                System.Diagnostics.Trace.TraceError( "Problem trying to prepare directory for WSX database files: " + e.Message );
            }
        }

        public void ReInitializeDatabase(string databasePath)
        {
            // A null path makes Directory.Exists return false, so it ends up here too.
            if ( !Directory.Exists( Path.GetDirectoryName( databasePath ) ) )
            {
                throw new FileNotFoundException( "Invalid directory for database file" );
            }

            // The path is set before InitializeDatabase runs; it is the path that every query
            // method in this class passes to the connection.
            ItsCurrentDataPath = databasePath;
            InitializeDatabase();
        }

        public void CreateSession(ISessionInfo session)
        {
            // Any session of another type is ignored and nothing is written.
            if (!(session is TonicSweepDeviceSessionInfo parameters))
            {
                return;
            }
            long deviceNameID;
            // If the lookup misses and the insert below fails, the error is traced and
            // deviceNameID keeps the zero that TryGetValue set.
            if (!ItsTimestamps.TryGetValue(parameters.ItsSerialNumber, out deviceNameID))
            {
                try
                {
                    deviceNameID = AddDeviceNameRecord(parameters);
                }
                catch (Exception e)
                {
                    System.Diagnostics.Trace.TraceError("Failed to insert device name record into database table: " + e.Message);
                }
            }
                        
            // Floats are compared with exact equality, so 20.0 and 20.00001 count as different
            // settings and a second calibration row is inserted.
            SweepRecord calibrationOffset = ItsCalibrationSettings.Find(c => c.FrequencyResolutionMhz == parameters.ItsFrequencyResolutionMhz
                                                                            && c.ReadingsPerSweep == parameters.ItsReadingsPerSweep
                                                                            && c.StartingFrequencyKhz == parameters.ItsStartingFrequencyKhz);
            try
            {
                if (calibrationOffset == null)
                {
                    calibrationOffset = InsertCalibrationRecord(parameters);
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError("Failed to insert device name record into database table: " + e.Message);
                // Without a calibration row there is nothing to link the session to, so no session
                // row is written.
                return;
            }

            // The device and calibration steps above still run for a repeated session; only the
            // session insert is skipped.
            if (ItsSessionsWithSettings.Contains(session.ItsId))
            {
                return; //no need to insert session info
            }

            List<DbParameter> sessionInfoParams = new List<DbParameter>
            {
                new SQLiteParameter("id", session.ItsId),
                new SQLiteParameter("device_name_id", deviceNameID),
                new SQLiteParameter("calibration_settings_id", calibrationOffset.Timestamp),
                new SQLiteParameter("unit", (int) MeasurementUnits.Dbm)
            };
         
            try
            {
                ItsDataStoreConnection.ExecuteNonQuery(ItsCurrentDataPath, "insert into data_sessions(id, device_name_id, calibration_settings_id, unit) values(@id, @device_name_id, @calibration_settings_id, @unit)", sessionInfoParams);
                // The id is cached only after the insert succeeds, so a failed insert can be tried
                // again on a later call.
                ItsSessionsWithSettings.Add(session.ItsId);
            }
            catch (SQLiteException se)
            {
                System.Diagnostics.Trace.TraceWarning("Failed to create data session record in database table: " + se.Message);
                throw;
            }
        }
        
        private long InsertDeviceNameRecord(TonicSweepDeviceSessionInfo sessionInfo)
        {
            long id = default(long);
            List<DbParameter> insertParameters = new List<DbParameter> {
                new SQLiteParameter("device_version", (ushort)sessionInfo.ItsHardwareVersion),
                new SQLiteParameter("device_type", sessionInfo.ItsHardwareVersion.ToString())
            };
            insertParameters.Add(new SQLiteParameter("amplitude_offset_dbm", sessionInfo.ItsAmplitudeOffsetDbm));
            insertParameters.Add(new SQLiteParameter("amplitude_resolution_dbm", sessionInfo.ItsAmplitudeResolutionDbm));
            insertParameters.Add(new SQLiteParameter("max_rssi", sessionInfo.ItsMaxRssi));
            try
            {
                // The statement inserts the row and then selects last_insert_rowid() in the same
                // call, so the scalar result is the new row's id.
                id = Convert.ToInt64(ItsDataStoreConnection.ExecuteScalarQuery(ItsCurrentDataPath, "insert into device_names(device_version, device_type, amplitude_offset_dbm, amplitude_resolution_dbm, max_rssi) values(@device_version, @device_type, @amplitude_offset_dbm, @amplitude_resolution_dbm, @max_rssi);select last_insert_rowid()", insertParameters), CultureInfo.InvariantCulture);
                // Dictionary.Add throws ArgumentException when the name is already cached; this
                // catch does not handle it, and the database row is already inserted at that
                // point.
                ItsDeviceNames.Add(sessionInfo.ItsDeviceName, id);
                return id;
            }
            catch (SQLiteException se)
            {
                System.Diagnostics.Trace.TraceWarning("Failed to insert device name record into database table: " + se.Message);
                throw;
            }
        }
        
        private string GetSweepDataQuery(ISessionInfo sessionInfo, DateTime beginTime, DateTime endTime, out IList<DbParameter> parameters)
        {
            parameters = new List<DbParameter>();
            DbParameter paramId = new SQLiteParameter("id", sessionInfo.ItsId);
            parameters.Add(paramId);
            // Times are sent as milliseconds since the epoch, the unit the timestamp column holds.
            DbParameter paramTailTime = new SQLiteParameter("beginTime", DateTimeUtilities.GetMillisecondsSinceEpoch(beginTime));
            parameters.Add(paramTailTime);
            DbParameter paramHeadTime = new SQLiteParameter("endTime", DateTimeUtilities.GetMillisecondsSinceEpoch(endTime));
            parameters.Add(paramHeadTime);
            // The window excludes its start and includes its end: begin 1000 ms and end 2000 ms
            // select timestamps 1001 through 2000, so two adjacent windows never both return the
            // record at 2000.
            return string.Concat("select * from data_recordings where data_sessions_id = @id and timestamp > @beginTime and timestamp <= @endTime ");
        }

        private IEnumerable<SweepDataElement> GetSweepData(string query, IList<DbParameter> parameters, WsxDataElementType elementType)
        {
            List<SweepDataElement> sweeps = new List<SweepDataElement>();
            // All rows are copied into a list while the lock is held, so the reader never outlives
            // the lock and callers get a finished list.
            lock (ItsDataStoreConnection.ItsQueryLock)
            {
                try
                {
                    using (var reader = ItsDataStoreConnection.GetReader(ItsCurrentDataPath, query, parameters))
                    {
                        while (reader.Read() && reader.HasRows)
                        {
                            // Each row's data blob and millisecond timestamp become one element,
                            // tagged with the type chosen by the caller.
                            var dataElement = new SweepDataElement((byte[])reader["data"], DateTimeUtilities.GetDateTimeFromMilliseconds((long)reader["timestamp"]), elementType);
                            sweeps.Add(dataElement);
                        }

                        reader.Close();
                    }
                }
                catch ( AccessViolationException ave )
                {
                    // Rows read before an error stay in the list, so a failed read returns a
                    // partial or empty result instead of throwing.
                    System.Diagnostics.Trace.TraceWarning( ave.Message );
                }
                catch ( NullReferenceException nre )
                {
                    System.Diagnostics.Trace.TraceWarning( nre.Message );
                }
                catch ( InvalidOperationException ioe )
                {
                    System.Diagnostics.Trace.TraceWarning( ioe.Message );
                }
                catch ( InvalidCastException ice )
                {
                    System.Diagnostics.Trace.TraceWarning( ice.Message );
                }
                catch ( SQLiteException se )
                {
                    System.Diagnostics.Trace.TraceWarning( se.Message );
                }
            }

            return sweeps;
        }

        public IEnumerable<SweepDataElement> GetAllDataForSession(ISessionInfo session)
        {
            string query = GetSweepDataQueryForAllData(session, out IList<DbParameter> parameters);
            // Hardware version 2 gives extended V2 elements; every other version gives compressed
            // V1 elements.
            WsxDataElementType type = session.ItsHardwareVersion == HardwareVersion.HARDWARE_VERSION_2 ? WsxDataElementType.SweepDataExtendedV2 : WsxDataElementType.SweepDataCompressedV1;
            return GetSweepData(query, parameters, type);
        }

        private string GetSweepDataQueryForAllData(ISessionInfo session, out IList<DbParameter> parameters)
        {
            parameters = new List<DbParameter>();
            DbParameter paramId = new SQLiteParameter("session_id", session.ItsId);
            parameters.Add(paramId);
            // No time filter is applied, so every recording of the session is returned.
            return "select * from data_recordings where data_sessions_id = @session_id";
        }
        
        public IEnumerable<SweepDataElement> GetDataBetweenTimes(ISessionInfo session, DateTime tailTime, DateTime headTime)
        {
            string query = GetSweepDataQuery(session, tailTime, headTime, out IList<DbParameter> parameters);
            WsxDataElementType type = session.ItsHardwareVersion == HardwareVersion.HARDWARE_VERSION_2 ? WsxDataElementType.SweepDataExtendedV2 : WsxDataElementType.SweepDataCompressedV1;
            return GetSweepData( query, parameters, type );
        }

        public DateTime GetSessionEndTime(ISessionInfo session)
        {
            if (session == null)
            {
                throw new ArgumentNullException($"SessionInfo is null");
            }

            var queryBuilder = new StringBuilder();
            // The latest recording timestamp counts as the session's end.
            queryBuilder.Append("select max(timestamp) from data_recordings where data_sessions_id = @id");
            List<DbParameter> queryParameters = new List<DbParameter> { new SQLiteParameter("id", session.ItsId) };
            object timestamp = null;

            try
            {
                timestamp = ItsDataStoreConnection.ExecuteScalarQuery(ItsCurrentDataPath, queryBuilder.ToString(), queryParameters);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("Could not get tail time of session: " + ex.Message);
            }

            // A null result, which includes a failed query, becomes DateTime.MinValue.
            return timestamp != null ? DateTimeUtilities.GetDateTimeFromMilliseconds((long)timestamp) : DateTime.MinValue;
        }
       
        private void PrepareDataStoreForAccessAndModificationIfNeeded(string databasePath)
        {
            var queryBuilder = new StringBuilder();
            queryBuilder.Append("update data_sessions set data_start_timestamp = ");
            // A correlated subquery sets each session's start to its earliest recording; a session
            // with no recordings gets NULL.
            queryBuilder.Append("(select min(timestamp) from data_recordings where data_sessions.id = data_recordings.data_sessions_id)");
            try
            {
                // If the first statement throws, the second does not run; either failure is only
                // traced.
                ItsDataStoreConnection.ExecuteNonQuery(databasePath, queryBuilder.ToString(), null);
                // This statement is given no parameter values for @tailTime and @sessionId.
                ItsDataStoreConnection.ExecuteNonQuery(databasePath, GetTimestampUpdateQuery(), null);
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.TraceError($"Error preparing data store {databasePath} for access and modification: {e.Message}");
            }
        }

        private string GetTimestampUpdateQuery()
        {
            return $"update data_sessions set data_start_timestamp = @tailTime where id = @sessionId";
        }

        /// <summary>
        /// Returns one dictionary per stored session. The keys are:
        /// id
        /// name
        /// device_type
        /// amplitude_offset_dbm
        /// amplitude_resolution_dbm
        /// start_frequency_khz
        /// rbw_khz
        /// unit
        /// session_tag
        /// session_start_time
        /// </summary>
        /// <returns>Returns a list containing one dictionary for each session</returns>
        public IEnumerable<IDictionary<string, object>> GetAllSessionsInfoDict()
        {
            IList<IDictionary<string, object>> returnList = new List<IDictionary<string, object>>();

            // These are declared outside the loop and replaced on each row.
            int sessionId = 0;
            TonicSweepDeviceSessionInfo sessionInfo = null;
            DateTime sessionStartTime = default(DateTime);

            lock ( ItsDataStoreConnection.ItsQueryLock )
            {
                try
                {
                    // The inner joins leave out any session whose calibration or device row is
                    // missing.
                    var reader =
                        ItsDataStoreConnection.GetReader( ItsCurrentDataPath,
                            "select * from data_sessions inner join calibration_settings on data_sessions.calibration_settings_id = calibration_settings.id inner join device_names on data_sessions.device_name_id = device_names.id", null );
                    while ( reader.Read() )
                    {
                        IDictionary<string, object> eachSessionDict = new Dictionary<string, object>();
                        sessionId = Convert.ToInt32( reader[ "id" ], CultureInfo.InvariantCulture );
                        eachSessionDict.Add( "id", sessionId );
                        eachSessionDict.Add( "name", reader[ "name" ].ToString() );

                        // A session object is built from the id alone, only to pass to
                        // GetSessionStartTime.
                        sessionInfo = new TonicSweepDeviceSessionInfo( sessionId );

                        eachSessionDict.Add( "device_type", reader[ "device_type" ].ToString() );
                        eachSessionDict.Add( "amplitude_offset_dbm", Convert.ToSingle( reader[ "amplitude_offset_dbm" ],
                            CultureInfo.InvariantCulture ) );
                        eachSessionDict.Add( "amplitude_resolution_dbm",
                            Convert.ToSingle( reader[ "amplitude_resolution_dbm" ], CultureInfo.InvariantCulture ) );
                        eachSessionDict.Add( "start_frequency_khz", Convert.ToInt32( reader[ "start_frequency_khz" ],
                            CultureInfo.InvariantCulture ) );
                        eachSessionDict.Add( "rbw_khz", Convert.ToInt32( reader[ "rbw_khz" ], CultureInfo.InvariantCulture ) );
                        eachSessionDict.Add( "unit", reader[ "unit" ].ToString() );
                        eachSessionDict.Add( "session_tag", reader[ "session_tag" ].ToString() );

                        sessionStartTime = GetSessionStartTime( sessionInfo );
                        // When GetSessionStartTime returns DateTime.MaxValue, the current UTC time
                        // is stored in its place.
                        eachSessionDict.Add( "session_start_time", sessionStartTime == DateTime.MaxValue ? DateTime.UtcNow : sessionStartTime );
                        returnList.Add( eachSessionDict );
                    }
                    reader.Close();
                }
                catch ( SQLiteException se )
                {
                    // A SQLite error rolls back the connection's transaction; sessions read before
                    // the error are still returned.
                    ItsDataStoreConnection.RollbackTransaction(this.ItsCurrentDataPath);
                    System.Diagnostics.Trace.TraceWarning(se.Message);
                }
                catch (NullReferenceException ne)
                {
                    System.Diagnostics.Trace.TraceWarning(ne.Message);
                }
            }
            return returnList;
        }

        /// <summary>
        /// Closes the database connection
        /// </summary>
        public void CloseDataStoreConnection()
        {
            // Closing is skipped when the connection already reports itself closed.
            if (ItsDataStoreConnection.IsClosed) return;
            ItsDataStoreConnection.CloseConnection();
        }

        public bool IsDatabaseActive()
        {
            // A missing connection counts as inactive instead of throwing.
            return ItsDataStoreConnection != null && ItsDataStoreConnection.IsClosed == false;
        }

        public string GetDatabaseFilePath()
        {
            return ItsCurrentDataPath;
        }

        private class SweepRecord
        {
            public float FrequencyResolutionMhz { get; set; }
            /// <summary>
            /// Serves as the calibration settings id that CreateSession writes for each session.
            /// </summary>
            public long Timestamp { get; set; }
            public int ReadingsPerSweep { get; set; }
            public float StartingFrequencyKhz { get; set; }
        }
    }
}
