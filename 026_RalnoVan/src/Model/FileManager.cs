/*
 * Manages the application's SQLite files. The single process-wide instance owns a randomly named
 * scratch database in the temp directory. ReInitializeDefaultDatabase empties it by clearing the
 * in-memory sweep and Wi-Fi collections, dropping and recreating every table, and seeding a
 * placeholder session row and a version row. TestDatabase checks another file by running a fixed
 * chain of probes on one shared connection, reading its MyDataTable after each query. Each probe
 * writes flags and error text into the DatabaseTestArgs that the caller gets back.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.Windows.Forms;

using RalnoVan.Diagnostics;
using log4net;
using RalnoVan.WiSpy;
using RalnoVan.Model.Wifi;
using RalnoVan.Properties;

namespace RalnoVan.Model
{
    /// <summary>
    /// Module for storing and retrieving data.
    /// </summary>
    public sealed partial class FileManager
    {
        /// <summary>
        /// Created on first use by the Logger property, so read it through Logger rather than
        /// directly.
        /// </summary>
        private static ILog ourLogger;
        /// <summary>
        /// Holds null right after ReInitializeDefaultDatabase runs.
        /// </summary>
        private string myLoadedDatabaseFile;  // path for loaded database
        /// <summary>
        /// Result of the most recent TestDatabase call. Each call replaces it, and the private
        /// probes read it to record what they find.
        /// </summary>
        private DatabaseTestArgs myCurrentDatabaseTestArgs;

        /// <summary>
        /// Path.GetRandomFileName gives a new name each time this initializer runs, and the
        /// singleton runs it once, so the scratch file keeps one path for the whole process. Field
        /// initializers run before the constructor body, which is why the constructor can already
        /// read DefaultDatabase.
        /// </summary>
        private readonly string myDefaultDatabase = ApplicationUtilities.DefaultTempDirectory + Path.GetRandomFileName() + @".sqlite3";  // path for default database
        public string DefaultDatabase { get { return myDefaultDatabase; } }

        #region Singleton instance and c'tor

        /// <summary>
        /// Built when the class is first used. An exception from the constructor then surfaces as a
        /// TypeInitializationException on any access to the type.
        /// </summary>
        private static FileManager ourInstance = new FileManager();

        public static FileManager Instance { get { return ourInstance; } }

        private FileManager() {
            // make sure Disk drive exists
            string dir = Path.GetDirectoryName(DefaultDatabase);
            // GetDirectoryName returns null for a root path, so no folder can be derived from it.
            if(dir == null)
            {
                throw new FileNotFoundException(@"Disk drive could not be found.");
            }
            
            if(!Directory.Exists(dir))
            {
                // CreateDirectory also creates any missing parent folders.
                DirectoryInfo dirInfo = Directory.CreateDirectory(dir);
            }
        }

        #endregion

        #region logger
        private static ILog Logger {
            get {
                // On the first Logger access, configures log4net once from the application's XML
                // configuration, then fetches the named logger.
                if(ourLogger == null) {
                    log4net.Config.XmlConfigurator.Configure();
                    ourLogger = LogManager.GetLogger("FileManager");
                }
                return ourLogger;
            }
        }
        #endregion

        public DatabaseTestArgs MyCurrentDatabaseTestArgs
        {
            get { return myCurrentDatabaseTestArgs; }
            set { myCurrentDatabaseTestArgs = value; }
        }

        /// <summary>
        /// Sets current database to an empty dummy database.
        /// This is used to clear it for new input.
        /// </summary>
        public void ReInitializeDefaultDatabase()
        {
            // clear out old lists
            RalnoVan.WiSpy.IncomingSweepCollection.Instance.FullClear();
            RalnoVan.Model.Wifi.IncomingWifiCollection.Instance.FullClear();

            // Existing tables are dropped first, so each run starts from empty tables. The
            // statements are joined with ";" and sent as one
            // command. Most columns have no declared type, so SQLite stores values as given.
            StringBuilder createTables = new StringBuilder();
            createTables.Append(
                @"DROP TABLE IF EXISTS session;DROP TABLE IF EXISTS wispy_session;DROP TABLE IF EXISTS spectral_data;DROP TABLE IF EXISTS spectrum_settings;DROP TABLE IF EXISTS exp_appconfig;DROP TABLE IF EXISTS db_version;DROP TABLE IF EXISTS wifi_timestamps;DROP TABLE IF EXISTS networks;DROP TABLE IF EXISTS signal;DROP TABLE IF EXISTS hop_channel_data;DROP TABLE IF EXISTS client;" +
                @"CREATE TABLE IF NOT EXISTS session (_id,deviceModel,hardwareVersion,deviceSN,calFactor,hasTemperatureSensor,minProtocol,firmwareVersion,calTemperature,startDate,webpinVersion,maxProtocol,startSettingsIndex,minAllowableLCD,maxAllowableLCD,minLCD,maxLCD,resolution,nCenterFreqs,bandwidth,ampThreshold,noiseFloorOffset,minDutyCycle,maxSweepTime,analysisBandwidth,inputBandwidth)" + ";" +
                @"CREATE TABLE IF NOT EXISTS wispy_session (_id,deviceModel,hardwareVersion,deviceSN,calFactor,hasTemperatureSensor,minProtocol,firmwareVersion,calTemperature,startDate,webpinVersion,maxProtocol,startSettingsIndex,minAllowableLCD,maxAllowableLCD,minLCD,maxLCD,resolution,nCenterFreqs,bandwidth,ampThreshold,noiseFloorOffset,minDutyCycle,maxSweepTime,analysisBandwidth,inputBandwidth)" + ";" +
                @"CREATE TABLE IF NOT EXISTS spectral_data (_id,timestamp,startFrequency,freq_ResolutionHz,freq_ElementCount,amplitude_offset_dBm,amplitude_resolution_dBm,amplitudeData,session_id )" + ";" +
                @"CREATE TABLE IF NOT EXISTS spectrum_settings (_id,key,value )" + ";" +
                @"CREATE TABLE IF NOT EXISTS exp_appconfig (_id,band_start_freq,band_samples,band_res_freq,band_width,particle_setup_window_seconds,recent_sweep_scans_to_avg,channel_width_type,spectral_overlap_percent,channel_review_thresh_compare_type,channel_review_thresh_dutycycle_percent,channel_demarcation_width_type,ap_editor_amp_thresh_compare_type,ap_editor_amp_thresh_dbm_high,clients_per_ap_max,recorded_videos_max,default_line_stroke_width,chosen_wifi_sweep_source)" + ";" +
                @"CREATE TABLE IF NOT EXISTS db_version (_id,version )" + ";" +
                @"CREATE TABLE IF NOT EXISTS wifi_timestamps(_id integer primary key autoincrement, timestamp)" + ";" +
                @"CREATE TABLE IF NOT EXISTS networks (_id integer primary key,firstTimestamp integer,lastTimestamp integer,fromRegDomain integer,wifiAddress text,moveSequenceNum integer,hiddenNetwork integer,adhocNetwork integer,ssid text,vendor text,channel integer, REMOVED_FIELD integer,REMOVED_FIELD_2 text,privacy integer,wparsn text,wpacipher text,privacyCipher integer,privacyRsn integer,privacyVersion integer,wepType integer, REMOVED_FIELD_3 text)" + ";" +
                @"CREATE TABLE IF NOT EXISTS signal(_id integer primary key, wifiTimestamp integer, wifiRssi integer, signalNoise integer, sourceName text)" + ";" +
                @"CREATE TABLE IF NOT EXISTS hop_channel_data(_id integer primary key autoincrement, hopChannelNumber integer)" + ";" +
                @"CREATE TABLE IF NOT EXISTS client(_id integer primary key autoincrement, timestamp integer)");

            // Runs the drop-and-create batch on a connection that the using block closes before
            // the seed rows are written.
            using(DatabaseConnection dc = new DatabaseConnection(DefaultDatabase)) {
                int rowsChanged = dc.RunSqlCommand(createTables);
            }
				
            // Must come after the batch above, because it inserts into session and db_version,
            // which that batch has just recreated empty.
            Insert_QueryParameters();
				
            // After the reset, LoadedDatabaseFile reads null until something sets it again.
            LoadedDatabaseFile = null;
        }

        public string LoadedDatabaseFile
        {
            get { return myLoadedDatabaseFile; }
            set { myLoadedDatabaseFile = value; }
        }

        /// <summary>
        /// Builds one display label per session row, keyed by the row's _id. deviceModel must be a
        /// string that Enum.Parse accepts for HardwareVersion. startDate, minLCD, resolution,
        /// nCenterFreqs and _id must be 64-bit integers, or a cast throws. A repeated _id makes
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<int, string> DataRowsToSettingsDictionary(DataRowCollection rows)
        {
            Dictionary<int, string> dict = new Dictionary<int, string>();

            foreach(DataRow row in rows) {
                string deviceModelString = (string)row["deviceModel"];
                HardwareVersion deviceModel = (HardwareVersion)System.Enum.Parse(typeof(HardwareVersion), deviceModelString);
                long sessionStartDate = (long)row["startDate"];
                // startDate is read as whole seconds after the epoch given in the code. It is cast
                // to int before it becomes a TimeSpan.
                DateTime startDate = new DateTime(1970, 1, 1) + new TimeSpan(0, 0, 0, (int)sessionStartDate);
                long minFreq = (long)row["minLCD"];
                long resFreq = (long)row["resolution"];
                long nCenterFreqs = (long)row["nCenterFreqs"];
                long id = (long)row["_id"];

                // Both bounds are computed in float and truncated by the int cast. For example,
                // minLCD 2400000 gives a min of 2400.
                int min = (int)(minFreq / 1000f);
                int max = (int)((minFreq + (nCenterFreqs - 1) * resFreq / 1000f) / 1000f);

                // Replaces the stored model name with a readable label. A model not listed here
                // keeps its stored name.
                switch(deviceModel) {
                case HardwareVersion.Generation1:
                case HardwareVersion.Generation2:
                    deviceModelString = "Spectrum Analyzer (2.4 GHz)";
                    break;

                case HardwareVersion.Normalized:
                    deviceModelString = "Normalized Spectrum Analyzer";
                    break;

                case HardwareVersion.Generation3:
                case HardwareVersion.Generation3Directional:
                    deviceModelString = "Wi-Spy 900x (2.4 GHz)";
                    break;

                case HardwareVersion.Generation4:
                    deviceModelString = "Chanalyzer 2.4";
                    break;

                case HardwareVersion.Generation4_5:
                    deviceModelString = "Chanalyzer 900";
                    break;
                }

                // For example "Chanalyzer 2.4 - 2400-2483 MHz, from: " followed by the start time
                // in the current culture's short time format.
                string settingsEntry = deviceModelString + " - " + min + "-" + max + " MHz, from: " + startDate.ToShortTimeString();
                dict.Add((int)id, settingsEntry);
            }
            return dict;
        }

        /// <summary>
        /// Probes a file and returns MyCurrentDatabaseTestArgs, which also becomes the instance's
        /// current result. The version, Wi-Spy and settings probes run in that order. The first
        /// InvalidDataException is logged and ends the chain, so the network probe is skipped. Any
        /// other exception, such as a missing db_version table or a file that is not SQLite,
        /// reaches the outer catch, which marks the file as not SQLite with a generic error.
        /// Callers read the returned flags instead of catching exceptions.
        /// </summary>
        public DatabaseTestArgs TestDatabase(string database)
        {
            MyCurrentDatabaseTestArgs = new DatabaseTestArgs(database);

            try {
                using(DatabaseConnection dc = new DatabaseConnection(database)) {
                    try {
                        // test DBVersion. Is it the right Db version? is it a sqlite3 file?
                        TestDBVersion(dc);
                        // test WiSpy. Is there WiSpy data in the file, or is it a network file?
                        TestWiSpyParams(dc);
                        // test the recorded sessions and their device models
                        TestSettingsParams(dc);
                    } catch(InvalidDataException e) {
                        Logger.Warn(e.ToString());
                        return MyCurrentDatabaseTestArgs;
                    }

                    // test network. Is it a network database, or a normal WiSpy database?
                    TestNetworksParams(dc);
                }
                return MyCurrentDatabaseTestArgs;
            } catch(Exception e) {
                Logger.Warn(e.ToString());
                this.MyCurrentDatabaseTestArgs.IsSqliteFile = false;
                this.MyCurrentDatabaseTestArgs.Error = "This file is not a legitimate database file";
                return MyCurrentDatabaseTestArgs;
            }
        }

        #region Database Startup Tests

        /// <summary>
        /// Reads every wispy_session row. A failed query only clears HasSettings, and the finally
        /// block still inspects MyDataTable. When rows exist, the first row's _id becomes
        /// StartSettingID, all rows go into SettingsDict, and the first row's deviceModel sets
        /// HardwareVersion. Enum.Parse also accepts a numeric string that names no member, and such
        /// a value fails the check below. A model outside the seven listed members records the
        /// error and throws InvalidDataException, which TestDatabase catches.
        /// </summary>
        private void TestSettingsParams(DatabaseConnection dc)
        {
            DatabaseTestArgs currentDbTestArgs = MyCurrentDatabaseTestArgs;
            try {
                // Get newest sessions information
                int id = dc.RunSqlCommand(new StringBuilder(@"SELECT * FROM wispy_session"));
            } catch(Exception e) {
                Logger.Warn(e.ToString());
                currentDbTestArgs.HasSettings = false;
            } finally {
                int rowCount = dc.MyDataTable.Rows.Count;
                if(rowCount > 0) {
                    currentDbTestArgs.StartSettingID = (int)(long)dc.MyDataTable.Rows[0]["_id"];
                    currentDbTestArgs.SettingsDict = DataRowsToSettingsDictionary(dc.MyDataTable.Rows);
                    object deviceModelObject = dc.MyDataTable.Rows[0]["deviceModel"];
                    HardwareVersion deviceModel = (HardwareVersion)System.Enum.Parse(typeof(HardwareVersion), deviceModelObject.ToString());
                    currentDbTestArgs.HardwareVersion = deviceModel;
                    if(!(deviceModel == HardwareVersion.Generation1 || deviceModel == HardwareVersion.Generation2
                        || deviceModel == HardwareVersion.Generation3 || deviceModel == HardwareVersion.Generation3Directional
                        || deviceModel == HardwareVersion.Generation4 || deviceModel == HardwareVersion.Generation4_5
                        || deviceModel == HardwareVersion.Normalized)) {
                        currentDbTestArgs.IsHardwareVersionSupported = false;
                        currentDbTestArgs.Error = "Hardware version unsupported";
                        throw new InvalidDataException("Hardware version unsupported");
                    }
                }
            }
        }

        /// <summary>
        /// Has no catch of its own. A missing db_version table, an empty result at Rows[0] or a
        /// version that is not a number throws to TestDatabase's outer catch. The row with the
        /// highest _id is parsed with the invariant culture and compared to MinDBVersionSupported.
        /// For example, "1.5" against a minimum of 2 stores DBVersion "1.5", clears
        /// IsDBVersionSupported and throws InvalidDataException.
        /// </summary>
        private void TestDBVersion(DatabaseConnection dc)
        {
            DatabaseTestArgs currentDbTestArgs = MyCurrentDatabaseTestArgs;

                int id = dc.RunSqlCommand(new StringBuilder(@"SELECT version FROM db_version ORDER BY _id DESC LIMIT 1"));

                object blah = dc.MyDataTable.Rows[0]["version"];
                currentDbTestArgs.DBVersion = blah.ToString();
                double dbVersion,version;
                dbVersion = Convert.ToDouble(blah.ToString() ,System.Globalization.CultureInfo.InvariantCulture);
                version = Properties.Settings.Default.MinDBVersionSupported;
                if (dbVersion < version)
                {
                    currentDbTestArgs.IsDBVersionSupported = false;
                    currentDbTestArgs.Error = "This Db version is not supported";
                    throw new InvalidDataException("This Db version is not supported");
                }
        }

        /// <summary>
        /// Requires at least one row in session. A failed query is logged and clears
        /// IsWiSpyDatabase. The finally block then clears HasWiSpyData and throws
        /// InvalidDataException whenever MyDataTable has no rows, which ends the probe chain.
        /// </summary>
        private void TestWiSpyParams(DatabaseConnection dc)
        {
            DatabaseTestArgs currentDbTestArgs = MyCurrentDatabaseTestArgs;
            try {
                int id = dc.RunSqlCommand(new StringBuilder(@"SELECT _id FROM session"));
            } catch(Exception e) {
                Logger.Warn(e.ToString());
                currentDbTestArgs.IsWiSpyDatabase = false;
            } finally {
                if(dc.MyDataTable.Rows.Count == 0) {
                    currentDbTestArgs.HasWiSpyData = false;
                    currentDbTestArgs.Error = "This file is not a legitimate database file";
                    throw new InvalidDataException("This file is not a legitimate database file");
                }
            }
        }

        /// <summary>
        /// The last probe, reached only when the other three pass. It queries wifi_app_config,
        /// which ReInitializeDefaultDatabase does not create. A failed query clears
        /// IsNetworkDatabase and an empty result clears HasNetworkData, but neither stops
        /// TestDatabase or sets Error.
        /// </summary>
        private void TestNetworksParams(DatabaseConnection dc)
        {
            DatabaseTestArgs currentDbTestArgs = MyCurrentDatabaseTestArgs;
            try {
                int id = dc.RunSqlCommand(new StringBuilder(@"SELECT startup_freq_offset_khz FROM wifi_app_config LIMIT 1"));
            } catch(Exception e) {
                Logger.Warn(e.ToString());
                currentDbTestArgs.IsNetworkDatabase = false;
            } finally {
                if(dc.MyDataTable.Rows.Count == 0) {
                    currentDbTestArgs.HasNetworkData = false;
                }
            }
        }

        #endregion

        #region Insert Startup Values

        /// <summary>
        /// Seeds the fresh tables with two rows. The session row has _id 1 and -1 in every listed
        /// column. The db_version row has _id 1 and holds Settings.DBVersion as text. The first
        /// statement ends in a semicolon, so appending the second yields a two-statement batch sent
        /// as one command.
        /// </summary>
        private void Insert_QueryParameters()
        {
            StringBuilder sb_wispy_session = new StringBuilder(@"");
            sb_wispy_session.Append(@"INSERT INTO session (");
            sb_wispy_session.Append(@"_id, ");
            sb_wispy_session.Append(@"deviceModel, ");
            sb_wispy_session.Append(@"minLCD, ");
            sb_wispy_session.Append(@"maxLCD, ");
            sb_wispy_session.Append(@"resolution, ");
            sb_wispy_session.Append(@"nCenterFreqs, ");
            sb_wispy_session.Append(@"analysisBandwidth, ");
            sb_wispy_session.Append(@"inputBandwidth, ");
            sb_wispy_session.Append(@"ampThreshold, ");
            sb_wispy_session.Append(@"noiseFloorOffset ");
            sb_wispy_session.Append(@") VALUES (1, -1, -1, -1, -1, -1, -1, -1, -1, -1);");

            StringBuilder sb_db_version = new StringBuilder(@"");
            sb_db_version.Append(@"INSERT INTO db_version (_id, version) VALUES (1, '");
            // Formats the configured version with the current culture and doubles each single
            // quote, so the value cannot close the SQL string literal early.
            sb_db_version.Append(Convert.ToString((object)Properties.Settings.Default.DBVersion, CultureInfo.CurrentCulture).Replace("'", "''"));
            sb_db_version.Append(@"')");

            StringBuilder newCreateValues = new StringBuilder();
            newCreateValues.Append(sb_wispy_session);
            newCreateValues.Append(sb_db_version);

            using(DatabaseConnection dc = new DatabaseConnection(DefaultDatabase)) {
                int rowsChanged = dc.RunSqlCommand(newCreateValues);
            }
        }

        #endregion
    }
}
