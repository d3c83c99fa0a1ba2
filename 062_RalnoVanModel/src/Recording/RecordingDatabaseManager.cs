/*
 * Reads and writes recording data in SQLite files. Sweep capture, wifi rows, session headers and
 * images go to a live database at a random temp path, while reads and DeleteSession go to the
 * loaded recording once LoadDatabase has accepted one, else to the live file. Session header rows
 * in WiSpyHeader link to sweep rows in WiSpy through WiSpyHeader_id, looked up by SessionId in a
 * subquery. LoadDatabase runs its checks in a fixed order and migrates a 1.1 file after backing it
 * up. Only then does it set the loaded path, which ReInitializeDefaultDatabase clears again.
 * Progress and user-facing errors go out through two events, including events relayed from the
 * upgrade object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SQLite;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Model.Persistence;
using RalnoVan.Model.Recording.Transforms;
using RalnoVan.Model.Wifi;
using RalnoVan.Model.WiSpy;
using RalnoVan.Wifi;
using RalnoVan.WiSpy;
using Ninject;
using Ninject.Syntax;
using SessionInfo = RalnoVan.SweepDeviceBase.Models.SweepDeviceSessionInfo;

namespace RalnoVan.Model.Recording
{
    using DatabaseConnection = RalnoVan.Model.Persistence.DatabaseConnection;

    // This is a big class, but it handles all the work of opening and reading the database.

    public class RecordingDatabaseManager : IDisposable
    {
        /// <summary>
        /// Backing store for ItsLoadedDatabase; null means no recording is loaded, so Database
        /// falls back to the live file and IsPlayingRecording is false.
        /// </summary>
        private string ItsLoadedDb { get; set; }

        /// <summary>
        /// The only version LoadDatabase accepts without migration, and the value
        /// ReinitializeAndMaintainSchemaVersion writes into db_version.
        /// </summary>
        private readonly string CurrentVersion = @"1.2";
        /// <summary>
        /// Compared with the first 16 characters of a file after trailing NULs are trimmed; a
        /// SQLite file starts with this text followed by a NUL byte.
        /// </summary>
        private readonly string HeaderString = @"SQLite format 3";
        /// <summary>
        /// Computed once per instance at field initialization, so each manager writes to its own
        /// randomly named file in the default temp directory.
        /// </summary>
        private readonly string LiveDb = ModelUtilities.DefaultTempDirectory + Path.GetRandomFileName() + @".data";

        /// <summary>
        /// Carries Started, Finished or Failed for the Loading, BackingUp and Upgrading activities,
        /// including states relayed from a running upgrade.
        /// </summary>
        public RegisteredEventHandler<DatabaseStateEventArgs> DatabaseStateChangeEvent =
            new RegisteredEventHandler<DatabaseStateEventArgs>();

        private readonly Logger ItsLogger;

        /// <summary>
        /// Carries a message and a title for the user when a load is rejected, or when a sweep read
        /// hits a SQLiteException.
        /// </summary>
        public RegisteredEventHandler<ErrorMessageEventArgs> NotifyUserEvent =
            new RegisteredEventHandler<ErrorMessageEventArgs>();

        /// <summary>
        /// Field initializers run before this body, so LiveDb is already set when
        /// EnsureTempWriteDirExists derives its directory.
        /// </summary>
        public RecordingDatabaseManager()
        {
            ItsLogger = new Logger(this);
            ItsDbConnection = DependencyInjection.Instance.ItsKernel.Get<DatabaseConnection>();
            EnsureTempWriteDirExists();
        }

        /// <summary>
        /// Path to default live DB.
        /// </summary>
        public string ItsLiveDatabase
        {
            get { return LiveDb; }
        }

        /// <summary>
        /// Path to loaded DB.
        /// </summary>
        public string ItsLoadedDatabase
        {
            get { return ItsLoadedDb; }
            set { ItsLoadedDb = value; }
        }

        /// <summary>
        /// Shared by all queries here except WriteDeviceHeader, which gets and disposes a
        /// connection of its own; its ItsQueryLock serializes sweep reads and migration.
        /// </summary>
        private DatabaseConnection ItsDbConnection { get; set; }

        /// <summary>
        /// The live session being recorded (the data store makes a live session it activates this index).
        /// </summary>
        public int ItsActiveDictionaryIndex { get; set; }
        /// <summary>
        /// Target of every read and of DeleteSession: the loaded recording when one is set,
        /// otherwise the live file.
        /// </summary>
        private string Database
        {
            get { return ItsLoadedDatabase ?? ItsLiveDatabase; }
        }

        /// <summary>
        /// Disposes only the logger; ItsDbConnection is not disposed here.
        /// </summary>
        public void Dispose()
        {
            ItsLogger.Dispose();
        }

        /// <summary>
        /// Builds up and returns a dictionary containing all of the session information currently on disk.
        /// </summary>
        /// <returns>Dictionary of id and session info pairs</returns>
        public Dictionary<int, SessionInfo> BuildSessionInfoDictionary()
        {
            // Headers are read from ItsLoadedDatabase, while the duration and count below query
            // Database; both name the same file while a recording is loaded.
            Dictionary<int, SessionInfo> result = ReadSessionInfoFromDatabase(ItsLoadedDatabase);
            foreach (KeyValuePair<int, SessionInfo> pair in result)
            {
                // Each session costs three more scalar queries: start time, end time and count.
                pair.Value.ItsDuration = GetSessionDuration(pair.Key);
                pair.Value.ItsSweepCount = GetSweepDataCountForSession(pair.Key);
            }
            return result;
        }

        /// <summary>
        /// Both deletes run between BEGIN and END TRANSACTION in one call, so they commit together
        /// against the loaded or live file.
        /// </summary>
        public void DeleteSession(int sessionId)
        {
            Console.WriteLine(@"Deleting Session : " + sessionId);
            var sb = new StringBuilder();
            sb.Append(@"BEGIN TRANSACTION;");
            sb.Append(@"DELETE from WiSpy where SessionId = " + sessionId + ";");
            sb.Append(@"DELETE from WiSpyHeader where SessionId = " + sessionId + ";");
            sb.Append(@"END TRANSACTION;");
            ItsDbConnection.ExecuteNonQuery(Database, sb.ToString());
        }

        /// <summary>
        /// The scalar is the Version of the first row returned from db_version; the cast needs that
        /// value to be text or null.
        /// </summary>
        public string GetDatabaseVersion(string database)
        {
            var dbVersion = (string) ItsDbConnection.ExecuteScalarQuery(database,
                                                                        @"select Version from db_version;");
            return dbVersion;
        }

        /// <summary>
        /// The query returns at most limit sweeps at or before headTime, newest first.
        /// Enumerable.Reverse then yields them oldest first. Example: sweeps at 1 to 5 s, headTime
        /// 4 s, limit 2 gives 4, 3 from the query and 3, 4 to the caller.
        /// </summary>
        public IEnumerable<SweepData> GetLimitedSweepDataBeforeTime(int sessionId, DateTime headTime, int limit)
        {
            StringBuilder sb = SweepSelectStringRecordsLimit(limit, headTime, sessionId);
            return Enumerable.Reverse(ReadSweepDataFromDatabase(sb));
        }

        /// <summary>
        /// Returns up to number sweeps with Time at or after time, oldest first.
        /// </summary>
        public IEnumerable<SweepData> GetNumberOfSweepsAfterTime(int number, DateTime time, int sessionId)
        {
            StringBuilder sb = SweepSelectNumberOfRecords(number, time, sessionId);
            return ReadSweepDataFromDatabase(sb);
        }

        /// <summary>
        /// Reads the Image blob of the session's header row in 2048-byte chunks and converts the
        /// assembled bytes to a Bitmap.
        /// </summary>
        public Bitmap GetSessionBitmap(int sessionId)
        {
            var sb = new StringBuilder();

            sb.Append(@"select Image");
            sb.Append(@" from WiSpyHeader");
            sb.Append(@" where SessionId = " + sessionId + @";");

            SQLiteDataReader reader = ItsDbConnection.GetReader(Database, sb.ToString());

            // Stays empty when no header row matches, and is converted as an empty array.
            var imageAsByteArray = new byte[0];
            var buffer = new byte[256*8]; //2048 byte for chunks
            long bytesRead;
            long fieldOffset = 0;
            // Each row read replaces imageAsByteArray, so the bytes of the last row read are the
            // ones converted.
            while (reader.Read() && reader.HasRows)
            {
                using (var stream = new MemoryStream())
                {
                    // GetBytes returns the count copied and 0 once the field is exhausted.
                    // Example: a 5000-byte image reads 2048, 2048 and 904, then 0 ends the loop.
                    while ((bytesRead = reader.GetBytes(0, fieldOffset, buffer, 0, buffer.Length)) > 0)
                    {
                        // Copies only bytesRead bytes, so a short final chunk does not append
                        // leftover bytes from the previous fill of buffer.
                        var actual = new byte[bytesRead];
                        Buffer.BlockCopy(buffer, 0, actual, 0, (int) bytesRead);
                        stream.Write(actual, 0, actual.Length);
                        fieldOffset += bytesRead;
                    }
                    imageAsByteArray = stream.ToArray();
                }
            }
            reader.Close();
            // The Bitmap type converter builds an image from a byte array; FinalizeSession stores
            // BMP bytes in this column.
            TypeConverter tc = TypeDescriptor.GetConverter(typeof (Bitmap));
            return (Bitmap) tc.ConvertFrom(imageAsByteArray);
        }

        /// <summary>
        /// Gets the duration of the session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>time between the first and the last sample of this session id</returns>
        public TimeSpan GetSessionDuration(int sessionId)
        {
            // For a session with no sweeps the start is DateTime.MaxValue and the end
            // DateTime.MinValue, so the result is a large negative TimeSpan rather than zero.
            DateTime tailTime = GetSessionStartTime(sessionId);
            DateTime headTime = GetSessionEndTime(sessionId);
            return headTime - tailTime;
        }

        /// <summary>
        /// Gets the duration of the session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>time between the first and the last sample of this session id</returns>
        public TimeSpan GetSessionDuration(string database, int sessionId)
        {
            // Unlike the overload above, this one filters WiSpy directly by its SessionId column
            // instead of through WiSpyHeader_id, and queries the given file.
            var sb = new StringBuilder();

            // Get First Time
            sb.Append(@"select");
            sb.Append(@" max(Time)");
            sb.Append(@" from WiSpy");
            sb.Append(@" where SessionId = " + sessionId + @";");

            var sb2 = new StringBuilder();

            // Get Second Value
            sb2.Append(@"select");
            sb2.Append(@" min(Time)");
            sb2.Append(@" from WiSpy");
            sb2.Append(@" where SessionId = " + sessionId + @";");

            // Two separate scalar queries; Time holds epoch milliseconds, so max minus min is the
            // span in milliseconds.
            object retVal = ItsDbConnection.ExecuteScalarQuery(database, sb.ToString());
            object retVal2 = ItsDbConnection.ExecuteScalarQuery(database, sb2.ToString());

            // MAX and MIN return NULL for a session with no rows, which the connection hands back
            // as null, so the ?? fallback gives 0.
            long firstTime = Convert.ToInt64(retVal ?? 0);
            long secondTime = Convert.ToInt64(retVal2 ?? 0);

            // Example: max 1,500,000 and min 1,000,000 give 500,000 ms, a 500-second session.
            return TimeSpan.FromMilliseconds(firstTime - secondTime);
        }

        /// <summary>
        /// Gets the session end time.
        /// </summary>
        /// <returns>The session end time.</returns>
        public DateTime GetSessionEndTime(int sessionId)
        {
            // The subquery maps the SessionId to its header id, and the aggregate takes the latest
            // sweep Time under that header.
            var sb = new StringBuilder();

            sb.Append(@"select");
            sb.Append(@" max(Time)");
            sb.Append(@" from WiSpy");
            sb.Append(@" where WiSpyHeader_id = ");
            sb.Append(@" (select id from WiSpyHeader where SessionId = " + sessionId + @");");

            object endTime = ItsDbConnection.ExecuteScalarQuery(Database, sb.ToString());
            if (endTime != null)
            {
                // The cast requires SQLite to return an INTEGER. A NULL aggregate from an empty
                // session comes back from the connection as null and reaches the fallback.
                return DatatypeConversion.GetDateTimeFromMse((long) endTime);
            }

            // Returned when the session has no sweeps; GetSessionStartTime uses DateTime.MaxValue
            // for the same case.
            return DateTime.MinValue;
        }

        /// <summary>
        /// Gets the session start time.
        /// </summary>
        /// <returns>The session start time.</returns>
        public DateTime GetSessionStartTime(int sessionId)
        {
            // Same lookup as GetSessionEndTime, but takes the earliest sweep Time.
            var sb = new StringBuilder();

            sb.Append(@"select");
            sb.Append(@" min(Time)");
            sb.Append(@" from WiSpy");
            sb.Append(@" where WiSpyHeader_id = ");
            sb.Append(@" (select id from WiSpyHeader where SessionId = " + sessionId + @");");

            object startTime = ItsDbConnection.ExecuteScalarQuery(Database, sb.ToString());
            if (startTime != null)
            {
                // Time is stored as milliseconds since the epoch, as LogSweepDataForSessionId
                // writes it.
                return DatatypeConversion.GetDateTimeFromMse((long) startTime);
            }

            return DateTime.MaxValue;
        }

        /// <summary>
        /// Gets the SweepData of a session that lies between the tail time and the head time.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <param name="tailTime">The earliest sweep time.</param>
        /// <param name="headTime">The latest sweep time.</param>
        /// <returns>list of SweepData between the tailtime and the headtime</returns>
        public IEnumerable<SweepData> GetSweepDataBetweenTimes(int sessionId, DateTime tailTime, DateTime headTime)
        {
            // Equal times are allowed; the query's BETWEEN includes both ends.
            if (tailTime > headTime)
            {
                throw new ArgumentException(@"The tailTime may not be after the headTime");
            }

            // The query has no ORDER BY, so rows come back in whatever order SQLite yields them.
            StringBuilder sb = SweepSelectStringFromTailToHead(sessionId, tailTime, headTime);
            return ReadSweepDataFromDatabase(sb);
        }

        /// <summary>
        /// Gets the sweep data count for the session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>count of samples associated with this session id</returns>
        public int GetSweepDataCountForSession(int sessionId)
        {
            return GetSweepDataCountForSession(Database, sessionId);
        }

        /// <summary>
        /// Gets the sweep data count for the session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>count of samples associated with this session id</returns>
        public int GetSweepDataCountForSession(string database, int sessionId)
        {
            // count(Time) counts the session's sweep rows that have a non-null Time.
            var sb = new StringBuilder();

            sb.Append(@"select");
            sb.Append(@" count(Time)");
            sb.Append(@" from WiSpy");
            sb.Append(@" where WiSpyHeader_id = ");
            sb.Append(@" (select id from WiSpyHeader where SessionId = " + sessionId + @");");

            var retVal = 0;
            // A SQLiteException, such as one from a missing table, is logged and the method
            // returns 0; a null scalar also converts to 0.
            try
            {
                object sweepCount = ItsDbConnection.ExecuteScalarQuery(database, sb.ToString());
                retVal = Convert.ToInt32(sweepCount);
            }
            catch (SQLiteException ex)
            {
                ItsLogger.Info(@"Database has not been initalized yet." + ex.Message);
            }
            return retVal;
        }

        /// <summary>
        /// Gets the sweeps recorded for the session.
        /// </summary>
        /// <param name="sessionId">The session id.</param>
        /// <returns>SweepData associated with this session id</returns>
        public LockingList<SweepData> GetSweepsForSession(string database, int sessionId)
        {
            // Loads the whole session into memory through a DataTable instead of a streaming
            // reader.
            var sb = new StringBuilder();

            sb.Append(@"select");
            sb.Append(@" id, WiSpyHeader_id, Time, Msec, Data");
            sb.Append(@" from WiSpy");
            sb.Append(@" where WiSpyHeader_id = ");
            sb.Append(@" (select id from WiSpyHeader where SessionId = " + sessionId + @")");
            // The desc applies only to Msec; Time sorts ascending.
            sb.Append(@" order by Time, Msec desc;");

            DataTable dt = ItsDbConnection.RunSqlCommand(database, sb);
            // The query is deferred and runs at ToLockingList, so the rows are read before
            // dt.Dispose.
            IEnumerable<SweepData> rows =
                from DataRow row in dt.Rows
                let milliseconds = Convert.ToInt64(row[@"Time"])
                let byteString = (byte[]) row[@"Data"]
                select new SweepData(byteString, (long) milliseconds);

            LockingList<SweepData> result = rows.ToLockingList();
            dt.Dispose();
            return result;
        }

        /// <summary>
        /// Reads wifi rows from the WiSpy table of the active file in the time range, newest first,
        /// without filtering by session.
        /// </summary>
        public WifiDataContainer GetWifiDataBetweenTimes(DateTime tailTime, DateTime headTime)
        {
            StringBuilder sb = SelectFromWifiData(tailTime, headTime);

            var container = new WifiDataContainer();

            var wDataList = new LockingList<IWifiData>();
            DataTable results = ItsDbConnection.RunSqlCommand(Database, sb);
            DataRowCollection rows = results.Rows;
            for (int i = 0; i < rows.Count; i++)
            {
                // These casts need the text columns to come back as TEXT and Channel, Rssi,
                // SupportedRates and Time as INTEGER; a NULL or any other type makes the cast
                // throw.
                var sourceString = (string) rows[i][@"SrcMac"];
                string ssid = (string) rows[i][@"Ssid"];
                string privacyString = (string) rows[i][@"Privacy"];
                var channel = (long) rows[i][@"Channel"];
                var rssi = (long) rows[i][@"Rssi"];
                var supportedRatesInt = (long) rows[i][@"SupportedRates"];
                string modeString = (string) rows[i][@"Mode"];
                string signalQualityString = (string) rows[i][@"SignalQuality"];
                var milliSecondsSinceEpoch = (long) rows[i][@"Time"];
                // Time is epoch milliseconds, turned back into a DateTime from 1970-01-01.
                var wData = new WifiData(
                    new DateTime(1970, 1, 1).AddMilliseconds(milliSecondsSinceEpoch),
                    DatatypeConversion.StringToByteArray(sourceString),
                    ssid,
                    privacyString,
                    (uint) channel,
                    (int) rssi,
                    (uint) supportedRatesInt,
                    modeString,
                    signalQualityString);
                wDataList.Add(wData);
            }
            // The list is assigned after the loop, so the container gets every row of the result.
            container.ItsWifiData = wDataList;
            results.Dispose();
            return container;
        }

        /// <summary>
        /// Counts every row in WiSpy regardless of session.
        /// </summary>
        public int GetWifiDataCount()
        {
            return ItsDbConnection.GetTableRowCount(Database, @"WiSpy");
        }

        public DateTime GetWifiHeadTime()
        {
            var sb = new StringBuilder();

            sb.Append(@"select");
            sb.Append(@" max(Time)");
            sb.Append(@" from WiSpy;");

            // The cast throws when the table is empty, because MAX then comes back as null.
            var time = (long) ItsDbConnection.ExecuteScalarQuery(Database, sb.ToString());

            return DatatypeConversion.GetDateTimeFromMse(time);
        }

        /// <summary>
        /// Same shape as GetWifiHeadTime but with min; the cast throws for the same reason on an
        /// empty table.
        /// </summary>
        public DateTime GetWifiTailTime()
        {
            var sb = new StringBuilder();

            sb.Append(@"select");
            sb.Append(@" min(Time)");
            sb.Append(@" from WiSpy;");

            var time = (long) ItsDbConnection.ExecuteScalarQuery(Database, sb.ToString());

            return DatatypeConversion.GetDateTimeFromMse(time);
        }

        /// <summary>
        /// Gets the timespan.
        /// </summary>
        /// <returns>timespan.</returns>
        public TimeSpan GetWifiTimeSpan()
        {
            // Runs two aggregate queries, max then min, over the whole WiSpy table.
            return GetWifiHeadTime() - GetWifiTailTime();
        }

        /// <summary>
        /// True from a successful LoadDatabase until ReInitializeDefaultDatabase sets the loaded
        /// path back to null.
        /// </summary>
        public bool IsPlayingRecording()
        {
            return ItsLoadedDatabase != null;
        }

        /// <summary>
        /// Each check that fails raises NotifyUserEvent and returns false before ItsLoadedDatabase
        /// changes, so a rejected file leaves the current mode as it was.
        /// </summary>
        public bool LoadDatabase(string database)
        {
            try
            {
                // Rejects the file that is already active, whether live or loaded; the comparison
                // is an exact string match, so another spelling of the same path passes.
                if (database == Database)
                {
                    NotifyUserEvent.Raise(this,
                                          new ErrorMessageEventArgs(Strings.ErrorOpenLiveDb, Strings.FileDialogTitle));
                    return false;
                }

                if (!TestFileExists(database))
                {
                    NotifyUserEvent.Raise(this,
                                          new ErrorMessageEventArgs(Strings.ErrorFileDoesntExist,
                                                                    Strings.FileDialogTitle));
                    return false;
                }
                // Checks the SQLite header text before any query runs against the file.
                if (!TestIsSqliteDatabase(database))
                {
                    NotifyUserEvent.Raise(this,
                                          new ErrorMessageEventArgs(Strings.ErrorInvalidDatabaseDoesNotExist,
                                                                    Strings.FileDialogTitle));
                    return false;
                }
                // Each table listed in sqlite_master must be readable, or the file is rejected.
                if (!TestDatabaseSchemaVersion(database))
                {
                    NotifyUserEvent.Raise(this,
                                          new ErrorMessageEventArgs(Strings.ErrorInvalidDatabaseDoesNotExist,
                                                                    Strings.FileDialogTitle));
                    return false;
                }

                // Only 1.1 and 1.2 pass. A null or any other version is rejected, and 1.1 is
                // migrated in place, after a backup, before the remaining checks.
                string version = GetDatabaseVersion(database);
                if (version != CurrentVersion && version != @"1.1")
                {
                    NotifyUserEvent.Raise(this,
                                          new ErrorMessageEventArgs(
                                              Strings.ErrorUnknownVersionNumber + Strings.PerformUpdate,
                                              Strings.FileDialogTitle));

                    return false;
                }
                if (version != CurrentVersion)
                {
                    // MigrateDatabase rethrows upgrade failures; only InvalidOperationException is
                    // caught below, so other exceptions reach the caller.
                    MigrateDatabase(database, version);
                }

                // Loading Started is raised only after migration; this method raises no Finished
                // or Failed state for Loading.
                DatabaseStateChangeEvent.Raise(this,
                                               new DatabaseStateEventArgs(
                                                   DatabaseStateEventArgs.DatabaseActivity.Loading,
                                                   DatabaseStateEventArgs.DatabaseActivityState.Started));

                // Passes only when WiSpy holds at least one row, so a recording with no data gets
                // the incorrect-tables message.
                if (!TestTablesCreated(database))
                {
                    NotifyUserEvent.Raise(this,
                                          new ErrorMessageEventArgs(
                                              Strings.ErrorInvalidDatabaseIncorrectTables + Strings.PerformUpdate,
                                              Strings.FileDialogTitle));
                    return false;
                }

                TestDataExists(database);
            }
            catch (InvalidOperationException)
            {
                // Any InvalidOperationException from the steps above is shown as a generic open
                // error and the load fails.
                NotifyUserEvent.Raise(this, new ErrorMessageEventArgs(Strings.ErrorOpeningDb, Strings.FileDialogTitle));
                return false;
            }

            // Reached only when every check passed; from here Database, and so every read, points
            // at this file.
            ItsLoadedDatabase = database;
            return true;
        }

        public void LogSweepDataForSessionId(SweepData[] sweepData, int sessionId)
        {
            var sb = new StringBuilder();

            //////////////////////////////////////
            // Add the SweepData chunk information

            sb.Append(@"INSERT INTO [WiSpy] (WiSpyHeader_id, Time, Msec, Data)");
            IList<SQLiteParameter> parameters = new List<SQLiteParameter>();
            // One @sessionId parameter is shared by every SELECT in the batch.
            parameters.Add(new SQLiteParameter(@"@sessionId", DbType.Int32) {Value = sessionId});
            for (int i = 0; i < sweepData.Length; i++)
            {
                SweepData sweep = sweepData[i];
                // Each sweep gets its own numbered @data and @msec parameters; the bytes are
                // copied from the sweep into a new array.
                parameters.Add(new SQLiteParameter(@"@data" + i, DbType.Binary, 20)
                               {Value = sweep.Select(b => b).ToArray()});
                parameters.Add(new SQLiteParameter(@"@msec" + i, DbType.Int32) {Value = sweep.ItsMillisecond});

                // The SELECTs are joined by UNION, so none trails the last one. An empty array
                // leaves no SELECT at all; SQLite errors from this are only logged.
                if (i > 0)
                    sb.Append(@" UNION");
                // The row belongs to the session's header, as the sweep reads look it up.
                sb.Append(@" SELECT (select id from WiSpyHeader where SessionId = @sessionId), ");
                // Time stores epoch milliseconds built from the sweep's second and millisecond
                // parts; Msec holds the millisecond part.
                sb.Append(DatatypeConversion.GetMillisecondsSinceEpoch(sweep.ItsSecond, sweep.ItsMillisecond));
                // The epoch time above is inlined as a number, while msec and data go through the
                // numbered parameters.
                sb.Append(@", @msec" + i + @", @data" + i);
            }
            sb.Append(@";");

            try
            {
                // Always writes to the live file, even while a recording is loaded for playback.
                ItsDbConnection.ExecuteNonQuery(ItsLiveDatabase, sb.ToString(), parameters);
            }
            catch (SQLiteException ex)
            {
                // A failed batch is only logged; the caller is not told and the sweeps are not
                // retried.
                ItsLogger.Warn(@"Unable to save scan data : " + ex.Message);
            }
        }

        /// <summary>
        /// Inserts one wifi row into the live file, binding every value as a string parameter.
        /// </summary>
        public void LogWifiData(WifiData data)
        {
            var sb = new StringBuilder();
            sb.Append(@"INSERT INTO [WiSpy](Ssid, Channel, Privacy, SrcMac, Rssi, SupportedRates, SignalQuality, Mode, Time)");
            sb.Append(@"values (");
            sb.Append(@"@ssid, @channel, @privacy, @srcMac, @rssi, @supportedRates, @signalQuality, @mode, @time");
            sb.Append(@");");

            // Every field except Ssid goes through AsText, so null becomes an empty string and
            // other values their ToString text; Ssid is bound as it stands.
            var parameters = new List<SQLiteParameter>
                             {
                                 new SQLiteParameter(@"@ssid", DbType.String) {Value = data.ItsSsid},
                                 new SQLiteParameter(@"@channel", DbType.String) {Value = AsText(data.ItsChannel)},
                                 new SQLiteParameter(@"@privacy", DbType.String) {Value = AsText(data.ItsPrivacyString)},
                                 new SQLiteParameter(@"@srcMac", DbType.String)
                                 {
                                     Value = AsText(ModelUtilities.ByteArrayToString(data.ItsMacAddress.Bytes))
                                 },
                                 new SQLiteParameter(@"@rssi", DbType.String) {Value = AsText(data.ItsRssi)},
                                 new SQLiteParameter(@"@supportedRates", DbType.String) {Value = AsText(data.ItsSupportedRates)},
                                 new SQLiteParameter(@"@signalQuality", DbType.String) {Value = AsText(data.ItsSignalQuality)},
                                 new SQLiteParameter(@"@mode", DbType.String) {Value = AsText(data.ItsMode)},
                                 new SQLiteParameter(@"@time", DbType.String)
                                 {
                                     Value = AsText(DatatypeConversion.GetMillisecondsSinceEpoch(data.ItsTimestamp))
                                 }
                             };

            try
            {
                ItsDbConnection.ExecuteNonQuery(ItsLiveDatabase, sb.ToString(), parameters);
            }
            catch (SQLiteException ex)
            {
                ItsLogger.Warn(@"Unable to save scan data : " + ex.Message);
            }
        }

        /// <summary>
        /// Example: a channel of 6 becomes "6", and null becomes string.Empty.
        /// </summary>
        private static string AsText(object value)
        {
            return value == null ? string.Empty : value.ToString();
        }

        //recreates a raw syndb and reloads it as the live db
        public void ReInitializeDefaultDatabase()
        {
            // Clears all WiSpy rows in the live file, leaving WiSpyHeader as it is, then rewrites
            // the version and compacts the file before leaving playback mode.
            var sb = new StringBuilder();

            sb.Append(@"DELETE from WiSpy;");
            ItsDbConnection.ExecuteNonQuery(ItsLiveDatabase, sb.ToString());
            // Each call appends another db_version row, and GetDatabaseVersion reads the scalar
            // from the first row returned.
            ReinitializeAndMaintainSchemaVersion(ItsLiveDatabase);
            // Switches reads back to the live file and makes IsPlayingRecording false.
            ItsLoadedDatabase = null;
        }

        /// <summary>
        /// Test if file is Sqlite database file.
        /// </summary>
        /// <param name="filename">Is the Sqlite file.</param>
        /// <see cref="http://www.sqlite.org/fileformat.html" />
        public bool TestIsSqliteDatabase(string filename)
        {
            // An IOException, for example from a missing file, is logged and reported as not a
            // SQLite file.
            try
            {
                string signature;
                using (var fs = new FileStream(filename, FileMode.Open, FileAccess.Read))
                {
                    // A file shorter than 16 bytes leaves the remaining chars as NUL, which
                    // TrimEnd removes before the comparison.
                    var br = new BinaryReader(fs);
                    var chars = new char[16];
                    br.Read(chars, 0, 16);
                    signature = new string(chars).TrimEnd('\0');
                }
                if (signature != HeaderString)
                {
                    return false;
                }
                return true;
            }
            catch (IOException ex)
            {
                ItsLogger.Warn(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Writes one header row into the live file, using a connection of its own from the kernel
        /// that is disposed when the statement finishes.
        /// </summary>
        public void WriteDeviceHeader(int sessionId, SessionInfo sessionInfo)
        {
            var sb = new StringBuilder();

            sb.Append(@"INSERT INTO [WiSpyHeader] (Name, SessionId, HardwareVersion, Time, StartFreq, StepSize, Readings, Offset, Resolution, Rssi)");
            sb.Append(@" VALUES(");
            // The Name column gets this fixed literal for every session.
            sb.Append(@"'Generic_5GHz_WiFi_2.4_and_WiSpy_24x2', ");
            sb.Append(sessionId);
            sb.Append(@", '");
            // Appends the enum's name as text; ReadSessionInfoFromDatabase turns it back into the
            // enum with Enum.Parse.
            sb.Append(sessionInfo.ItsHardwareVersion); //Hardware Type
            sb.Append(@"', """);
            // Start time is taken now, as epoch milliseconds; ReadSessionInfoFromDatabase adds it
            // to 1970-01-01 to rebuild ItsStartTime.
            sb.Append(DatatypeConversion.GetMillisecondsSinceEpoch(DateTime.Now));
            sb.Append(@""", ");

            // Rounded and formatted with the invariant culture, so the number text never depends
            // on the machine's culture. Example: 2400000.4 becomes 2400000.
            sb.Append(Math.Round((double) sessionInfo.ItsStartingFrequencyKhz).ToString(CultureInfo.InvariantCulture));
            sb.Append(@", ");
            sb.Append(Math.Round((double) sessionInfo.ItsStepSizeHz).ToString(CultureInfo.InvariantCulture));
            sb.Append(@", ");
            sb.Append(sessionInfo.ItsReadingsPerSweep);
            sb.Append(@", ");
            // Invariant formatting keeps '.' as the decimal separator inside the SQL text.
            sb.Append(sessionInfo.ItsAmplitudeOffsetDbm.ToString(CultureInfo.InvariantCulture));
            sb.Append(@", ");
            sb.Append(sessionInfo.ItsAmplitudeResolutionDbm.ToString(CultureInfo.InvariantCulture));
            sb.Append(@", ");
            sb.Append(sessionInfo.ItsMaxRssi);
            sb.Append(@");");

            using (var dbc = DependencyInjection.Instance.ItsKernel.Get<DatabaseConnection>())
            {
                dbc.ExecuteNonQuery(ItsLiveDatabase, sb.ToString());
            }
        }

        /// <summary>
        /// Stores the bitmap as BMP bytes in Image and sets Complete to 0 on every live-file header
        /// row with this SessionId.
        /// </summary>
        public void FinalizeSession(int sessionId, Bitmap waterfallPlaybackImage)
        {
            //Save image to memory stream
            using (var ms = new MemoryStream())
            {
                waterfallPlaybackImage.Save(ms, ImageFormat.Bmp);
                byte[] imageInBytes = ms.GetBuffer();

                //Save image in database
                var sb = new StringBuilder();

                sb.Append(@"Update WiSpyHeader");
                sb.Append(@" set Image = @ImageBytes,");
                sb.Append(@"Complete = @Complete");
                sb.Append(@" where SessionId = " + sessionId + @";");

                SQLiteParameter param = new SQLiteParameter(@"@ImageBytes", DbType.Binary, 20)
                                        {Value = imageInBytes};
                SQLiteParameter param2 = new SQLiteParameter(@"@Complete", DbType.Int32) {Value = 0};
                var parameters = new List<SQLiteParameter> {param, param2};
                ItsDbConnection.ExecuteNonQuery(ItsLiveDatabase, sb.ToString(), parameters);
            }
        }

        /// <summary>
        /// Backs up the current database.
        /// </summary>
        /// <param name="database">filepath to database to backup</param>
        private void BackupCurrentDatabase(string database)
        {
            // Copies the file to the same path plus .bak, then raises Finished or Failed according
            // to the copy's result; a failed copy does not stop the migration that follows.
            DatabaseStateChangeEvent.Raise(this,
                                           new DatabaseStateEventArgs(DatabaseStateEventArgs.DatabaseActivity.BackingUp,
                                                                      DatabaseStateEventArgs.DatabaseActivityState
                                                                                            .Started));
            if (FileManager.SaveFileAs(database, database + @".bak", false))
            {
                DatabaseStateChangeEvent.Raise(this,
                                               new DatabaseStateEventArgs(
                                                   DatabaseStateEventArgs.DatabaseActivity.BackingUp,
                                                   DatabaseStateEventArgs.DatabaseActivityState.Finished));
            }
            else
            {
                DatabaseStateChangeEvent.Raise(this,
                                               new DatabaseStateEventArgs(
                                                   DatabaseStateEventArgs.DatabaseActivity.BackingUp,
                                                   DatabaseStateEventArgs.DatabaseActivityState.Failed));
            }
        }

        /// <summary>
        /// Builds one SessionInfo per header row, keyed by SessionId. A failed query is logged and
        /// leaves the dictionary empty.
        /// </summary>
        private Dictionary<int, SessionInfo> ReadSessionInfoFromDatabase(string database)
        {
            var results = new Dictionary<int, SessionInfo>();

            var sb = new StringBuilder();

            sb.Append(@"select");
            sb.Append(@" SessionId,");
            sb.Append(@" HardwareVersion,");
            sb.Append(@" StartFreq,");
            sb.Append(@" StepSize,");
            sb.Append(@" Readings,");
            sb.Append(@" Offset,");
            sb.Append(@" Resolution,");
            sb.Append(@" Rssi,");
            sb.Append(@" Time");
            sb.Append(@" from WiSpyHeader;");

            DataTable dt = null;
            try
            {
                dt = ItsDbConnection.RunSqlCommand(database, sb);
            }
            catch (Exception ex)
            {
                ItsLogger.Warn(ex.ToString());
            }
            finally
            {
                // Runs in finally, whether or not the query threw; dt is null when it did.
                if (dt != null && dt.Rows.Count > 0)
                {
                    foreach (DataRow row in dt.Rows)
                    {
                        var info = new SessionInfo();
                        string hardwareVersionString = row["HardwareVersion"].ToString();
                        // An unknown hardware name makes Enum.Parse throw, and because this runs
                        // in finally, outside the try, that exception reaches the caller.
                        info.ItsHardwareVersion = (RalnoVan.WiSpy.Enums.HardwareVersion) System.Enum.Parse(typeof (RalnoVan.WiSpy.Enums.HardwareVersion),
                                                                               hardwareVersionString);
                        // These direct casts need StartFreq and StepSize to come back as INTEGER.
                        info.ItsStartingFrequencyKhz = (long) row["StartFreq"];
                        info.ItsStepSizeHz = (long) row["StepSize"];
                        info.ItsReadingsPerSweep = Convert.ToInt32(row["Readings"]);
                        info.ItsAmplitudeOffsetDbm = Convert.ToSingle(row["Offset"]);
                        info.ItsAmplitudeResolutionDbm = Convert.ToSingle(row["Resolution"]);
                        info.ItsMaxRssi = Convert.ToInt32(row["Rssi"]);
                        var milliseconds = Convert.ToInt64(row["Time"]);
                        info.ItsStartTime = new DateTime(1970, 1, 1, 0, 0, 0, 0).AddMilliseconds(milliseconds);
                        info.ItsIsLiveFlag = false;
                        info.Initialize();

                        // SQLite integers come back as long, hence the unboxing to long before
                        // narrowing to int.
                        var id = (int) (long) row["SessionId"];

                        // Two header rows with the same SessionId make Add throw
                        // ArgumentException.
                        results.Add(id, info);
                    }
                    dt.Dispose();
                }
            }
            return results;
        }

        /// <summary>
        /// Builds an inclusive time-range select over the wifi columns of WiSpy, newest first,
        /// after rejecting a reversed range.
        /// </summary>
        private StringBuilder SelectFromWifiData(DateTime tailTime, DateTime headTime)
        {
            if (tailTime > headTime)
            {
                throw new ArgumentException(@"The tailTime may not be after the headTime");
            }

            var sb = new StringBuilder();
            sb.Append(@"select");
            sb.Append(@" SrcMac,");
            sb.Append(@" Ssid,");
            sb.Append(@" Channel,");
            sb.Append(@" Rssi,");
            sb.Append(@" SupportedRates,");
            sb.Append(@" Mode,");
            sb.Append(@" SignalQuality,");
            sb.Append(@" Privacy,");
            sb.Append(@" Time");
            sb.Append(@" from WiSpy");
            sb.Append(@" where");
            sb.Append(@" Time between ");
            sb.Append(DatatypeConversion.GetMillisecondsSinceEpoch(tailTime) + @" and " +
                      DatatypeConversion.GetMillisecondsSinceEpoch(headTime));
            sb.Append(@" order by Time desc");
            return sb;
        }

        /// <summary>
        /// Builds a select for at most number sweeps of the session with Time at or after time, in
        /// ascending order.
        /// </summary>
        private StringBuilder SweepSelectNumberOfRecords(int number, DateTime time, int sessionId)
        {
            var sb = new StringBuilder();
            // Converted to epoch milliseconds, the same unit the Time column holds.
            long timeInMilliSeconds = DatatypeConversion.GetMillisecondsSinceEpoch(time);
            sb.Append(@"select");
            sb.Append(@" id, WiSpyHeader_id, Time, Msec, Data");
            sb.Append(@" from WiSpy");
            sb.Append(@" where");
            sb.Append(@" Time >= " + timeInMilliSeconds + @"");
            sb.Append(@" and WiSpyHeader_id = (select id from WiSpyHeader where SessionId = " + sessionId + @")");
            sb.Append(@" ORDER BY Time, Msec ASC");
            sb.Append(@" LIMIT " + number + @";");
            return sb;
        }

        /// <summary>
        /// Builds the select for sweeps of the session at or before time, capped at number rows.
        /// </summary>
        private StringBuilder SweepSelectStringRecordsLimit(int number, DateTime time, int sessionId)
        {
            var sb = new StringBuilder();
            long timeOfLog = DatatypeConversion.GetMillisecondsSinceEpoch(time);
            sb.Append(@"select");
            sb.Append(@" id, WiSpyHeader_id, Time, Msec, Data");
            sb.Append(@" from WiSpy");
            sb.Append(@" where");
            sb.Append(@" Time <= " + timeOfLog + @"");
            sb.Append(@" and WiSpyHeader_id = (select id from WiSpyHeader where SessionId = " + sessionId + @")");
            // Descending by Time, so LIMIT keeps the sweeps nearest before the time;
            // GetLimitedSweepDataBeforeTime turns them back to oldest first.
            sb.Append(@" ORDER BY Time DESC, Msec DESC");
            sb.Append(@" LIMIT " + number + @";");
            return sb;
        }

        /// <summary>
        /// Builds an unordered select for the session's sweeps with Time between the two instants,
        /// both ends included.
        /// </summary>
        private StringBuilder SweepSelectStringFromTailToHead(int sessionId, DateTime tailTime, DateTime headTime)
        {
            var queryBuilder = new StringBuilder();
            queryBuilder.Append(@"select");
            queryBuilder.Append(@" id, WiSpyHeader_id, Time, Msec, Data");
            queryBuilder.Append(@" from WiSpy");
            queryBuilder.Append(@" where");
            queryBuilder.Append(
                @" WiSpyHeader_id = (select id from WiSpyHeader where SessionId = " + sessionId + @")");
            queryBuilder.Append(@" and");
            queryBuilder.Append(
                @" Time between " + DatatypeConversion.GetMillisecondsSinceEpoch(tailTime) + @" and " +
                DatatypeConversion.GetMillisecondsSinceEpoch(headTime) + @"");
            queryBuilder.Append(@";");
            return queryBuilder;
        }

        /// <summary>
        /// Holds ItsQueryLock for the whole read so it cannot interleave with MigrateDatabase. The
        /// caught exceptions are logged, and whatever rows were read before the failure are
        /// returned.
        /// </summary>
        private List<SweepData> ReadSweepDataFromDatabase(StringBuilder sb)
        {
            var result = new List<SweepData>();
            lock (ItsDbConnection.ItsQueryLock)
            {
                try
                {
                    using (SQLiteDataReader reader = ItsDbConnection.GetReader(Database, sb.ToString()))
                    {
                        while (reader.Read() && reader.HasRows)
                        {
                            var timeInMilliseconds = (long) reader["Time"];
                            var byteString = (byte[]) reader["Data"];
                            // Time is epoch milliseconds, converted to a DateTime for the sweep.
                            result.Add(new SweepData(byteString, DatatypeConversion.GetDateTimeFromMse(timeInMilliseconds)));
                        }
                    }
                }
                catch (AccessViolationException ex)
                {
                    ItsLogger.Warn(ex.Message);
                }
                catch (NullReferenceException ex)
                {
                    ItsLogger.Warn(ex.Message);
                }
                catch (InvalidOperationException ex)
                {
                    ItsLogger.Warn(ex.Message);
                }
                catch (SQLiteException ex)
                {
                    ItsLogger.Warn(ex.Message);
                    // Only SQLite errors reach the user; the exception's type name serves as the
                    // message title.
                    NotifyUserEvent.Raise(this, new ErrorMessageEventArgs(ex.Message, ex.GetType().ToString()));
                }
            }
            return result;
        }

        /// <summary>
        /// GetDirectoryName returns null for a root or null path, which is reported as a missing
        /// file; CreateDirectory also creates any missing parent folders.
        /// </summary>
        private void EnsureTempWriteDirExists()
        {
            string directory = Path.GetDirectoryName(ItsLiveDatabase);
            if (directory == null)
            {
                throw new FileNotFoundException(@"File is null or has empty directory. Verify filepath isn't empty.");
            }
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }

        private string TestCreateTablesVersionString()
        {
            // IF NOT EXISTS makes the statement harmless on a file that already has the table.
            return @"CREATE TABLE IF NOT EXISTS db_version (Version TEXT)";
        }

        /// <summary>
        /// Holds ItsQueryLock across backup and upgrade, so sweep reads wait until migration ends.
        /// The backup always runs first; for a version other than 1.1, only the Started and
        /// Finished states are raised.
        /// </summary>
        private void MigrateDatabase(string database, string version)
        {
            lock (ItsDbConnection.ItsQueryLock)
            {
                BackupCurrentDatabase(database);

                DatabaseStateChangeEvent.Raise(
                    this,
                    new DatabaseStateEventArgs(DatabaseStateEventArgs.DatabaseActivity.Upgrading,
                                               DatabaseStateEventArgs.DatabaseActivityState.Started));
                // Upgrade 1.1 database to 1.2
                if (version == @"1.1")
                {
                    // The upgrade works on the same file and shared connection and receives this
                    // manager.
                    var upgrade = new UpgradeDatabase11To12(database, ItsDbConnection, this);
                    // Relaying lets listeners of this manager's events see progress and messages
                    // raised by the upgrade.
                    upgrade.NotifyUserEvent.ItsEvent += RelayNotifyEvents;
                    upgrade.DatabaseStateChangeEvent.ItsEvent += RelayStateEvents;
                    try
                    {
                        upgrade.Upgrade();
                    }
                    catch (Exception)
                    {
                        // On failure, Failed is raised and AttemptRecovery runs before throw;
                        // rethrows the original exception to LoadDatabase.
                        DatabaseStateChangeEvent.Raise(this,
                                                       new DatabaseStateEventArgs(
                                                           DatabaseStateEventArgs.DatabaseActivity.Upgrading,
                                                           DatabaseStateEventArgs.DatabaseActivityState.Failed));
                        upgrade.AttemptRecovery();
                        throw;
                    }
                    upgrade.NotifyUserEvent.ItsEvent -= RelayNotifyEvents;
                    upgrade.DatabaseStateChangeEvent.ItsEvent -= RelayStateEvents;
                }

                DatabaseStateChangeEvent.Raise(this,
                                               new DatabaseStateEventArgs(
                                                   DatabaseStateEventArgs.DatabaseActivity.Upgrading,
                                                   DatabaseStateEventArgs.DatabaseActivityState.Finished));
            }
        }

        private void RelayStateEvents(object sender, DatabaseStateEventArgs eventArgs)
        {
            // The original sender is passed through, so relayed events show the upgrade object as
            // sender.
            DatabaseStateChangeEvent.Raise(sender, eventArgs);
        }

        private void RelayNotifyEvents(object sender, ErrorMessageEventArgs eventArgs)
        {
            NotifyUserEvent.Raise(sender, eventArgs);
        }

        /// <summary>
        /// Sends three statements in one call. Example: CREATE TABLE IF NOT EXISTS db_version
        /// (Version TEXT);INSERT INTO [db_version] SELECT '1.2';vacuum; where VACUUM rebuilds the
        /// file to reclaim space freed by the earlier DELETE.
        /// </summary>
        private void ReinitializeAndMaintainSchemaVersion(string database)
        {
            var queryString = new StringBuilder();
            queryString.Append(TestCreateTablesVersionString());
            queryString.Append(@";");
            queryString.Append(@"INSERT INTO [db_version] SELECT '" + CurrentVersion.ToString(CultureInfo.InvariantCulture) + @"';");
            queryString.Append(@"vacuum;");

            ItsDbConnection.ExecuteNonQuery(database, queryString.ToString());
        }

        /// <summary>
        /// I imagine this ripple. AKA, the header file exists, but SweepData's do not.
        ///
        /// This might happen right after loading a database, so it would be nice to catch it.
        ///
        /// </summary>
        /// <param name="database"></param>
        /// <returns></returns>
        private bool TestDataExists(string database)
        {
            // Returns whether WiSpy holds at least one row; a null scalar converts to 0, which
            // counts as no data.
            int count = Convert.ToInt32(ItsDbConnection.ExecuteScalarQuery(database, @"select count(1) from WiSpy"));
            if (count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tests file for existence and logs a warning if it can't be opened.
        /// </summary>
        /// <param name="database">database filename</param>
        /// <returns>true if file exists and false if not</returns>
        private bool TestFileExists(string database)
        {
            // Opening for read and closing at once proves the file exists and can be read;
            // FileNotFoundException and DirectoryNotFoundException are IOExceptions and so give
            // false.
            try
            {
                using (var fs = new FileStream(database, FileMode.Open, FileAccess.Read))
                {
                }
            }
            catch (IOException ex)
            {
                ItsLogger.Warn(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Lists every table in sqlite_master and reads the last record of each; a SQLiteException
        /// from any of them is logged and gives false.
        /// </summary>
        private bool TestDatabaseSchemaVersion(string database)
        {
            try
            {
                string queryString = @"select name from [sqlite_master] WHERE type='table' order by name;";
                SQLiteDataReader reader = ItsDbConnection.GetReader(database, queryString);

                IList<string> tableNames = new List<string>();
                while (reader.Read() && reader.HasRows)
                {
                    tableNames.Add(reader[@"name"].ToString());
                }
                foreach (string table in tableNames)
                {
                    ItsDbConnection.GetTableLastRecord(database, table);
                }
            }
            catch (SQLiteException ex)
            {
                ItsLogger.Warn(ex.Message);
                return false;
            }
            return true;
        }

        private bool TestTablesCreated(string database)
        {
            // The aggregate returns a single row, so limit 1 does not cap the count; any row in
            // WiSpy makes the check pass.
            var count = Convert.ToInt32(ItsDbConnection.ExecuteScalarQuery(database,
                                                                           @"select count(*) from [WiSpy] AS WS limit 1"));
            if (count == 0)
            {
                return false;
            }
            return true;
        }
    }
}
