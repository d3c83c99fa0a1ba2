using System;
using System.Collections.Generic;
using System.Data.Common;
using RalnoVan.DataStoreConnection;

namespace RalnoVan.SweepDeviceDataStore {
    /// <summary>
    /// The statements and the step record of the 1.2 -> 1.3 upgrade. A 1.2 recording keeps its version in
    /// DATABASE_INFO (KEY/VALUE), its devices in SETTINGS and one SWEEP row per sweep settings; 1.3 adds the
    /// device tables and moves each old sweep onto the device sweep made for it. Which steps are done is kept
    /// in UPGRADE_STEP, so an interrupted upgrade resumes where it stopped.
    /// </summary>
    public partial class DatabaseUpgrade12To13 {
        private const string SQL_DATABASE_STATISTICS_TABLE = "DATABASE_INFO";
        private const string GET_DATABASE_STATISTICS_WIFI_VERSION = "WIFI_VERSION";
        private const string USER_DATA_SCHEMA_INFO_TABLE = "USER_DATA_SCHEMA_INFO";
        private const string UPGRADE_STEP_TABLE = "UPGRADE_STEP";

        private const string WIFI_SETTINGS_6_ADD_SWEEP_DATA_CREATE =
            "CREATE TABLE IF NOT EXISTS DEVICE_ID (ID INTEGER PRIMARY KEY AUTOINCREMENT, PID INTEGER NOT NULL); " +
            "CREATE TABLE IF NOT EXISTS DEVICE (ID INTEGER PRIMARY KEY AUTOINCREMENT, PID INTEGER NOT NULL, UNIQUE_DEV_ID TEXT, " +
            "WISPY_CAPABILITIES INTEGER, WIFI_CAPABILITIES INTEGER, OWN_SERIAL_STRING INTEGER); " +
            "CREATE TABLE IF NOT EXISTS DEVICE_SETTINGS (ID INTEGER PRIMARY KEY AUTOINCREMENT, STARTFREQUENCY INTEGER, ENDFREQUENCY INTEGER, RESOLUTION_BANDWIDTH REAL); " +
            "CREATE TABLE IF NOT EXISTS DEVICE_SWEEP (ID INTEGER PRIMARY KEY AUTOINCREMENT, DEVICE_ID INTEGER NOT NULL, DEVICE_SETTINGS_ID INTEGER NOT NULL); " +
            "CREATE TABLE IF NOT EXISTS DEVICE_SWEEP_DATA (DEVICE_SWEEP_ID INTEGER NOT NULL, SWEEP_ID INTEGER NOT NULL)";

        private const string INSERT_INTO_DEVICE_SETTINGS =
            "INSERT INTO DEVICE_SETTINGS (STARTFREQUENCY, ENDFREQUENCY, RESOLUTION_BANDWIDTH) VALUES (@STARTFREQUENCY, @ENDFREQUENCY, @RESOLUTION_BANDWIDTH); SELECT last_insert_rowid()";

        private const string InsertIntoDevice =
            "INSERT INTO DEVICE (PID, UNIQUE_DEV_ID, WISPY_CAPABILITIES, WIFI_CAPABILITIES, OWN_SERIAL_STRING) " +
            "VALUES (@PID, @UNIQUE_DEV_ID, @WISPY_CAPABILITIES, @WIFI_CAPABILITIES, @OWN_SERIAL_STRING)";

        private const string CREATE_DEVICE_SWEEP_SENSOR =
            "INSERT INTO DEVICE_SWEEP (DEVICE_ID, DEVICE_SETTINGS_ID) VALUES (@DEVICE_ID, @DEVICE_SETTINGS_ID); SELECT last_insert_rowid()";

        /// <summary>
        /// The sweeps recorded under the old settings id (@OLD_SENSOR_ID) go to the device sweep (@ID).
        /// </summary>
        private const string MOVE_SWEEP_DATA_TO_SWEEP_SENSOR =
            "INSERT INTO DEVICE_SWEEP_DATA (DEVICE_SWEEP_ID, SWEEP_ID) SELECT @ID, SWEEP_ID FROM SWEEP WHERE SETTINGS_ID = @OLD_SENSOR_ID";

        /// <summary>
        /// The aggregate BSSID table the 1.3 settings add (its columns beyond the BSSID are not in this code base).
        /// </summary>
        private const string WIFI_AGGREGATE_BSSID_TABLE_SCHEMA_FOR_15 =
            "CREATE TABLE IF NOT EXISTS WIFI_AGGREGATE_BSSID (BSSID INTEGER PRIMARY KEY)";

        private void MarkUpgradeStep(string step) {
            dbConnection.ExecuteNonQuery(database, "CREATE TABLE IF NOT EXISTS " + UPGRADE_STEP_TABLE + " (NAME TEXT PRIMARY KEY)", null);
            dbConnection.ExecuteNonQuery(database, "INSERT OR IGNORE INTO " + UPGRADE_STEP_TABLE + " (NAME) VALUES (@NAME)",
                new List<DbParameter> { SqliteConnection.CreateParameter("@NAME", step) });
        }

        private bool HaveDone(string step) {
            return dbConnection.HasTable(database, UPGRADE_STEP_TABLE)
                && Convert.ToInt64(dbConnection.ExecuteScalar(database, "SELECT COUNT(*) FROM " + UPGRADE_STEP_TABLE + " WHERE NAME = @NAME",
                    new List<DbParameter> { SqliteConnection.CreateParameter("@NAME", step) })) > 0;
        }
    }
}
