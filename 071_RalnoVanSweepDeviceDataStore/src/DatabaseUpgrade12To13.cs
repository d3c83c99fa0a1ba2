/*
 * Migrates a sweep-device SQLite store from the 1.2 layout to 1.3 through a fixed sequence of
 * steps run by Upgrade, each guarded by a named marker checked with HaveDone and set with
 * MarkUpgradeStep. The steps pass data forward through four dictionaries. Sweep settings become
 * device-settings ids keyed by SweepSettingsKey, device names from SETTINGS become PIDs and then
 * new DEVICE_ID rows, and each old sweep's SETTINGS_ID is paired with a new device-sweep id before
 * its data is moved. Later steps look up maps filled by earlier ones, so the call order in Upgrade
 * matters.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using RalnoVan.DataStoreConnection;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Interface;
using RalnoVan.WiSpy.Enums;
using SQLiteException = System.Data.SQLite.SQLiteException;

namespace RalnoVan.SweepDeviceDataStore {
    /// <summary>
    /// Upgrade from DB v1.2 to 1.3.
    /// </summary>
    public partial class DatabaseUpgrade12To13 : AbstractDatabaseUpgrade {
        private readonly string database;
        private readonly SqliteConnection dbConnection;
        /// <summary>
        /// Device name from SETTINGS mapped to the DEVICE_ID rowid created for it; filled by
        /// Upgrade_CreateDeviceIds and read by Upgrade_CreateDeviceSweep.
        /// </summary>
        private Dictionary<string, int> mSweepTableToNewDeviceTableId;
        /// <summary>
        /// Device name mapped to the PID parsed from it as a HardwareVersion; filled by
        /// Upgrade_InsertDevices.
        /// </summary>
        Dictionary<string, ushort> mOldSerialSuffixToDevicePid;
        /// <summary>
        /// Old SETTINGS_ID mapped to the id returned when its device-sweep row was created;
        /// consumed by Upgrade_MigrateOldSweepData.
        /// </summary>
        Dictionary<int, int> mSensorToNewSensorId;
        /// <summary>
        /// Frequency range and bandwidth mapped to the first DEVICE_SETTINGS id inserted for that
        /// combination.
        /// </summary>
        Dictionary<SweepSettingsKey, int> mAnalyzerToCreateToDeviceId;
        private string mWifiVersion;

        public DatabaseUpgrade12To13(string database, IDataStoreConnection dbConnection, string wifiVersion) {
            this.database = database;
            
            mSweepTableToNewDeviceTableId = new Dictionary<string, int>();
            mOldSerialSuffixToDevicePid = new Dictionary<string, ushort>();
            mAnalyzerToCreateToDeviceId = new Dictionary<SweepSettingsKey, int>();
            mSensorToNewSensorId = new Dictionary<int, int>();
            mWifiVersion = wifiVersion;
            // The as cast yields null for any IDataStoreConnection that is not a SqliteConnection.
            this.dbConnection = dbConnection as SqliteConnection;
        }   // constructor

        /// <summary>
        /// Writes the new version into the WIFI_VERSION row of DATABASE_INFO, passing it as a
        /// parameter.
        /// </summary>
        public override void UpdateVersion(string newVersion) {
            var sql = "UPDATE DATABASE_INFO SET VALUE=@VALUE WHERE KEY='WIFI_VERSION'";
            var pars = new List<DbParameter>();
            pars.Add(SqliteConnection.CreateParameter("@VALUE", newVersion));
            dbConnection.ExecuteNonQuery(database, sql, pars);
        }   // UpdateVersion()

        /// <summary>
        /// Each step opens and ends its own transaction, so a failure rolls back only the step in
        /// progress; steps already marked are skipped on a rerun.
        /// </summary>
        public override void Upgrade() {
            try {
                Upgrade_Save13SchemaInfo();
                Upgrade_AddDeviceTables();
                Upgrade_MigrateSweepSettingsToDeviceSettings();
                Upgrade_InsertDevices();
                Upgrade_CreateDeviceIds();
                Upgrade_CreateDeviceSweep();
                Upgrade_MigrateOldSweepData();
                MigrateSettings();
                // This marker is set only after every step has returned without throwing.
                MarkUpgradeStep("upgrade-1.3");
            } catch (SQLiteException) {
                dbConnection.RollbackTransaction(database);
                throw;
            }
        }   // Upgrade() 

        private void Upgrade_MigrateOldSweepData() {
            if (HaveDone("migrate-sweep-data")) 
                return;
            dbConnection.BeginTransaction(database);
            // Runs the move statement once per old sensor, binding the old SETTINGS_ID and the new
            // sweep id.
            foreach (var entry in mSensorToNewSensorId) {
                var pars = new List<DbParameter>();
                pars.Add(SqliteConnection.CreateParameter("OLD_SENSOR_ID", entry.Key));
                pars.Add(SqliteConnection.CreateParameter("ID", entry.Value));
                dbConnection.ExecuteNonQuery(database, MOVE_SWEEP_DATA_TO_SWEEP_SENSOR, pars);
            }
            MarkUpgradeStep("migrate-sweep-data");
            dbConnection.EndTransaction(database);
        }   // Upgrade_MigrateOldSweepData()

        private void Upgrade_MigrateSweepSettingsToDeviceSettings() {
            if (HaveDone("migrate-sweep-device-settings")) 
                return;
            dbConnection.BeginTransaction(database);
            // The join restricts rows to sweeps that have sensor settings, ordered by SETTINGS_ID.
            var reader = dbConnection.ExecuteReader(database, "SELECT SETTINGS_ID, SWEEP_ID, NAME, DEVICE, STARTFREQUENCY, ENDFREQUENCY, " +
                                                              "SWEEP_POINTS, RESOLUTION_BANDWIDTH_INDEX, HARDWARE_VERSION " +
                                                              "FROM SWEEP " +
                                                              "INNER JOIN SENSOR_SETTINGS USING(SENSOR_ID) " +
                                                              "ORDER BY SETTINGS_ID", null);
            while (reader.Read()) {
                var key = new SweepSettingsKey();
                key.StartFrequency = Convert.ToInt32(reader["STARTFREQUENCY"], CultureInfo.InvariantCulture);
                // The stored index is scaled down by 1000, so 58000 becomes 58.0.
                key.ResolutionBandwidth = Convert.ToDouble(reader["RESOLUTION_BANDWIDTH_INDEX"], CultureInfo.InvariantCulture) / 1000d;
                key.EndFrequency = Convert.ToInt32(reader["ENDFREQUENCY"], CultureInfo.InvariantCulture);
                var pars = new List<DbParameter>();
                pars.Add(SqliteConnection.CreateParameter("STARTFREQUENCY", key.StartFrequency));
                pars.Add(SqliteConnection.CreateParameter("ENDFREQUENCY", key.EndFrequency));
                pars.Add(SqliteConnection.CreateParameter("RESOLUTION_BANDWIDTH", key.ResolutionBandwidth));
                // A device-settings row is inserted for every sweep row, including repeats of the
                // same key.
                var deviceSettingsId = dbConnection.ExecuteScalar(database, INSERT_INTO_DEVICE_SETTINGS, pars);
                // For a repeated key only the first returned id is kept, so later steps resolve
                // all matching sweeps to that one row.
                if (!mAnalyzerToCreateToDeviceId.ContainsKey(key))
                    mAnalyzerToCreateToDeviceId.Add(key, Convert.ToInt32(deviceSettingsId, CultureInfo.InvariantCulture));
            }
            MarkUpgradeStep("migrate-sweep-device-settings");
            dbConnection.EndTransaction(database);
        }

        private void Upgrade_CreateDeviceIds() {
            if (HaveDone("create-device-ids")) 
                return;
            dbConnection.BeginTransaction(database);
            foreach (var entry in mOldSerialSuffixToDevicePid) {
                var pars = new List<DbParameter>();
                pars.Add(SqliteConnection.CreateParameter("PID", entry.Value));
                // The insert and last_insert_rowid run as one batch, so the scalar is the rowid
                // just created for this PID.
                var fromIdScalar = dbConnection.ExecuteScalar(database, "INSERT INTO DEVICE_ID (PID) VALUES (@PID); SELECT last_insert_rowid()", pars);
                mSweepTableToNewDeviceTableId.Add(entry.Key, Convert.ToInt32(fromIdScalar, CultureInfo.InvariantCulture));
            }
            MarkUpgradeStep("create-device-ids");
            dbConnection.EndTransaction(database);
        }

        /// <summary>
        /// Has no HaveDone check, so the table-creation SQL runs on every call to Upgrade.
        /// </summary>
        private void Upgrade_AddDeviceTables() {
            dbConnection.BeginTransaction(database);
            dbConnection.ExecuteNonQuery(database, GetDeviceTablesSql(), null);
            MarkUpgradeStep("add-device-tables");
            dbConnection.EndTransaction(database);
        }

        private void Upgrade_InsertDevices() {                        // Create Devices using old device info to create records
            if (HaveDone("insert-Devices")) 
                return;
            dbConnection.BeginTransaction(database);
            var reader = dbConnection.ExecuteReader(database, "SELECT DEVICE, WISPY_CAPABILITIES, WIFI_CAPABILITIES, HARDWARE_VERSION FROM SETTINGS", null);
            while (reader.Read()) {
                var deviceName = Convert.ToString(reader["DEVICE"]);
                // Throws ArgumentException when the DEVICE text is not a HardwareVersion member
                // name.
                var hardwareVersion = System.Enum.Parse(typeof(HardwareVersion), deviceName);
                var pars = new List<DbParameter>();
                pars.Add(SqliteConnection.CreateParameter("PID", (ushort)hardwareVersion));
                pars.Add(SqliteConnection.CreateParameter("UNIQUE_DEV_ID", deviceName));
                pars.Add(SqliteConnection.CreateParameter("WISPY_CAPABILITIES", Convert.ToUInt64(reader["WISPY_CAPABILITIES"], CultureInfo.InvariantCulture)));
                pars.Add(SqliteConnection.CreateParameter("WIFI_CAPABILITIES", Convert.ToUInt64(reader["WIFI_CAPABILITIES"], CultureInfo.InvariantCulture)));
                pars.Add(SqliteConnection.CreateParameter("OWN_SERIAL_STRING", Convert.ToInt32(reader["HARDWARE_VERSION"], CultureInfo.InvariantCulture)));
                dbConnection.ExecuteNonQuery(database, InsertIntoDevice, pars);
                // Add throws if two SETTINGS rows share the same DEVICE value.
                mOldSerialSuffixToDevicePid.Add(deviceName, (ushort)hardwareVersion);
            }
            MarkUpgradeStep("insert-Devices");
            dbConnection.EndTransaction(database);
        }

        private void Upgrade_CreateDeviceSweep() {
            if (HaveDone("create-device-sweep")) 
                return;

            dbConnection.BeginTransaction(database);
            var reader = dbConnection.ExecuteReader(database, "SELECT SETTINGS_ID, DEVICE, STARTFREQUENCY, ENDFREQUENCY, RESOLUTION_BANDWIDTH_INDEX " +
                                                              "FROM SWEEP " +
                                                              "INNER JOIN SENSOR_SETTINGS USING(SENSOR_ID) " +
                                                              "ORDER BY SETTINGS_ID", null);
            while (reader.Read()) {
                int deviceId;
                // Sweeps whose device got no new DEVICE_ID row are skipped.
                if (!mSweepTableToNewDeviceTableId.TryGetValue(Convert.ToString(reader["DEVICE"]), out deviceId))
                    continue;
                var key = new SweepSettingsKey();
                key.StartFrequency = Convert.ToInt32(reader["STARTFREQUENCY"], CultureInfo.InvariantCulture);
                key.ResolutionBandwidth = Convert.ToDouble(reader["RESOLUTION_BANDWIDTH_INDEX"], CultureInfo.InvariantCulture) / 1000d;
                key.EndFrequency = Convert.ToInt32(reader["ENDFREQUENCY"], CultureInfo.InvariantCulture);
                int deviceSettingsId;
                // The key is built the same way as in
                // Upgrade_MigrateSweepSettingsToDeviceSettings, so it matches the stored entry
                // exactly; sweeps with no match are skipped.
                if (!mAnalyzerToCreateToDeviceId.TryGetValue(key, out deviceSettingsId))
                    continue;
                var pars = new List<DbParameter>();
                pars.Add(SqliteConnection.CreateParameter("DEVICE_ID", deviceId));
                pars.Add(SqliteConnection.CreateParameter("DEVICE_SETTINGS_ID", deviceSettingsId));
                var sweepId = dbConnection.ExecuteScalar(database, CREATE_DEVICE_SWEEP_SENSOR, pars);
                // Add throws on a repeated SETTINGS_ID, so each old sensor may map to only one new
                // sweep.
                mSensorToNewSensorId.Add(Convert.ToInt32(reader["SETTINGS_ID"], CultureInfo.InvariantCulture), Convert.ToInt32(sweepId));
            }
            MarkUpgradeStep("create-device-sweep");
            dbConnection.EndTransaction(database);
        }

        private string GetDeviceTablesSql() { return WIFI_SETTINGS_6_ADD_SWEEP_DATA_CREATE; }
        private void MigrateSettings() {
            if (HaveDone("migrate-settings-1.3")) 
                return;
            // Unlike the other guarded steps, this one runs outside an explicit transaction.
            dbConnection.ExecuteNonQuery(database, GetSettingsUpgradeSql(), null);
            MarkUpgradeStep("migrate-settings-1.3");
        }   // MigrateSettings()
        private string GetSettingsUpgradeSql() { return WIFI_AGGREGATE_BSSID_TABLE_SCHEMA_FOR_15; }

        private void Upgrade_Save13SchemaInfo() {
            var count = Convert.ToInt32(dbConnection.ExecuteScalar(database, "SELECT COUNT(*) FROM " + USER_DATA_SCHEMA_INFO_TABLE, null));
            // Returns early only when the table holds exactly two rows and this step is already
            // recorded.
            if (count == 2 && HaveDone("insert-user-data-1.3")) 
                return;
            // With no WHERE clause, every row of the schema-info table gets this VERSION value.
            var sql = string.Concat("UPDATE ", USER_DATA_SCHEMA_INFO_TABLE, " SET VERSION = ", mWifiVersion);
            dbConnection.ExecuteNonQuery(database, sql, null);
            MarkUpgradeStep("insert-user-data-1.3");
        }   // Upgrade_Save13SchemaInfo() 

        /// <summary>
        /// Looks up the WiFi version entry in the statistics table and casts the scalar to string.
        /// </summary>
        protected override string GetDataStoreVersion() {
            return (string)dbConnection.ExecuteScalar(database, DbSqlHelper.StatementWhereKeyEquals(SQL_DATABASE_STATISTICS_TABLE, GET_DATABASE_STATISTICS_WIFI_VERSION), null);
        }   // GetDataStoreVersion()

        /// <summary>
        /// Dictionary key for grouping sweeps by frequency range and bandwidth; all three
        /// properties take part in both equality and hashing.
        /// </summary>
        internal class SweepSettingsKey {
            public double ResolutionBandwidth { get; set; }
            public int StartFrequency { get; set; }
            public int EndFrequency { get; set; }

            public override int GetHashCode() {
                // XOR of the three parts keeps equal keys hashing alike, though swapped start and
                // end values hash the same and are told apart only by Equals.
                return StartFrequency ^ ResolutionBandwidth.GetHashCode() ^ EndFrequency;
            }

            public override bool Equals(object obj) {
                if (obj == null)
                    return false;
                // An exact type check means a subclass instance never equals a SweepSettingsKey.
                if (obj.GetType() != typeof(SweepSettingsKey))
                    return false;
                var other = (SweepSettingsKey)obj;
                return StartFrequency == other.StartFrequency
                    && ResolutionBandwidth.Equals(other.ResolutionBandwidth)
                    && EndFrequency == other.EndFrequency;
            }
        }
    }
}
