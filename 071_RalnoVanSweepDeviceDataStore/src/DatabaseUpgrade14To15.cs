/*
 * Upgrades a SQLite sweep-device store from version 14 to 15 inside one transaction. Upgrade opens
 * the transaction, adds and fills a device type column only when that column is absent, writes the
 * new version into the Preferences row, then commits. A SQLiteException rolls the transaction back
 * and is rethrown, while other exception types pass through without that rollback. Each stored
 * device's type is derived from its hardware version text through DeviceParameterFactory, and
 * every statement uses the connection and database name given to the constructor.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.Globalization;
using RalnoVan.Model.Interface;
using RalnoVan.Model.Table;
using RalnoVan.DataStoreConnection;
using RalnoVan.WiSpy;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.SweepDeviceDataStore
{
    /// <summary>
    /// The DatabaseUpgrade14To15 class is responsible for handling the upgrade process 
    /// from database version 14 to version 15.
    /// 
    /// When the device type column is missing, it is added and filled in for every
    /// stored device from its hardware version. Afterwards the new database version is recorded.
    /// </summary>
    public class DatabaseUpgrade14To15 : AbstractDatabaseUpgrade
    {
        #region VARIABLES

        private readonly string database;
        private readonly SqliteConnection mySqlConnection;

        #endregion VARIABLES

        #region CONSTRUCTORS

        /// <summary>
        /// Constructor that takes the database to upgrade and its connection.
        /// </summary>
        /// <param name="database">The database to upgrade.</param>
        /// <param name="dbConnection">The db connection.</param>
        public DatabaseUpgrade14To15(string database, IDataStoreConnection dbConnection)
        {
            this.database = database;
            // The as cast leaves this field null when the given connection is not a
            // SqliteConnection.
            this.mySqlConnection = dbConnection as SqliteConnection;
        }

        #endregion CONSTRUCTORS

        #region METHODS

        public override void UpdateVersion(string newVersion)
        {
            // Single quotes are doubled so the value stays one SQL string literal, so a'b is
            // written as 'a''b'. A null version is written as an empty string.
            string update = "UPDATE " + PreferencesTable.TABLE_NAME + " SET " +
                            PreferencesTable.COLUMN_VERSION + "='" + (newVersion ?? string.Empty).Replace("'", "''") + "' " +
                            "WHERE " + PreferencesTable.COLUMN_ROW_ID + "=" + PreferencesTable.VAL_FIRST_ROW;
            
            SQLFactory.ExecuteNonQuery(this.mySqlConnection, this.database, update, null);
        }

        /// <summary>
        /// Upgrades to version Database version V15.
        /// 
        /// This upgrade adds the device type column when it is missing
        /// and updates the database version.
        /// </summary>
        public override void Upgrade()
        {
            try
            {
                SQLFactory.BeginTransaction(this.mySqlConnection, this.database);
                // The column work runs before the version is recorded, so the new version is
                // committed in the same transaction as the schema change or not at all.
                this.AddDeviceTypeColumn();
                this.UpdateVersion(DatabaseUpgradeV14.CurrentDatabaseVersion);
                SQLFactory.CommitTransaction(this.mySqlConnection, this.database);
            }
            catch (SQLiteException)
            {
                SQLFactory.TryRollbackTransaction(this.mySqlConnection, this.database);
                throw;
            }
        }

        #region Private Method

        private void AddDeviceTypeColumn()
        {
            // The check makes the step repeatable: if the column already exists, neither the add
            // command nor the refill runs again.
            if (!this.HasDeviceTypeColumn())
            {
                SQLFactory.ExecuteNonQuery(this.mySqlConnection, this.database,
                    SweepDeviceTable.ADD_DEVICE_TYPE_COLUMN_COMMAND, null);
                // The fill runs only right after the column is added, so values in a column that
                // was already present are left as they are.
                this.FillDeviceTypeColumn();
            }
        }

        private void FillDeviceTypeColumn()
        {
            // Each row read supplies a hardware version and a row id, and one update is issued per
            // row while this reader is still open on the same connection.
            DbDataReader reader = SQLFactory.ExecuteDataReader(this.mySqlConnection, this.database,
                string.Format(SweepDeviceTable.SELECT_DEVICES_COMMAND), null);

            while (reader.Read())
            {
                string hardwareText = Convert.ToString(SQLFactory.GetSQLValu(reader, SweepDeviceTable.COLUMN_HARDWARE_VERSION));
                // Enum.Parse accepts a member name or a numeric string. Other text throws an
                // ArgumentException, which is not a SQLiteException and so leaves Upgrade without
                // the rollback.
                HardwareVersion hardwareVersion = (HardwareVersion)System.Enum.Parse(typeof(HardwareVersion), hardwareText);
                int rowId = Convert.ToInt32(SQLFactory.GetSQLValu(reader, SweepDeviceTable.COLUMN_ROW_ID), CultureInfo.InvariantCulture);

                IDeviceParameters deviceParameters;
                // WiPry gets its own factory method, Unknown gets null parameters, and every other
                // hardware version goes through Create.
                if (hardwareVersion == HardwareVersion.WiPry)
                {
                    deviceParameters = DeviceParameterFactory.CreateWiPryParameters();
                }
                else if (hardwareVersion == HardwareVersion.Unknown)
                {
                    deviceParameters = null;
                }
                else
                {
                    deviceParameters = DeviceParameterFactory.Create(hardwareVersion);
                }

                int deviceType = DeviceParameterFactory.GetDeviceType(deviceParameters);
                // The device type and the row id are passed to the update template in that order.
                string updateStatement = string.Format(SweepDeviceTable.UPDATE_DEVICE_TYPE_COMMAND, deviceType, rowId);
                SQLFactory.ExecuteNonQuery(this.mySqlConnection, this.database, updateStatement, null);
            }
        }

        private bool HasDeviceTypeColumn()
        {
            // The table info result holds one row per column of the sweep device table.
            string query = string.Format(SweepDeviceTable.TABLE_INFO_COMMAND);
            using (DbDataReader reader = SQLFactory.ExecuteDataReader(this.mySqlConnection, this.database, query, null))
            {
                while (reader.Read())
                {
                    // The two-string string.Equals overload compares ordinally, so the name must
                    // match the constant exactly, including case.
                    if (string.Equals(Convert.ToString(SQLFactory.GetSQLValu(reader, SweepDeviceTable.TABLE_INFO_COLUMN_NAME)),
                                      SweepDeviceTable.COLUMN_DEVICE_TYPE))
                    {
                        // Returning from inside the loop still closes the reader through the
                        // using block.
                        return true;
                    }
                }
            }

            // Reached when no row matches, including when the table info query returns no rows.
            return false;
        }

        #endregion Private Method

        #endregion METHODS

        #region HELPER FUNCTIONS

        /// <summary>
        /// Gets the data store version.
        /// </summary>
        protected override string GetDataStoreVersion()
        {
            // The row id is written here as the literal 1, while UpdateVersion uses
            // PreferencesTable.VAL_FIRST_ROW.
            return (string)SQLFactory.ExecuteScalar(this.mySqlConnection, this.database,
                                                    "SELECT " + PreferencesTable.COLUMN_VERSION +
                                                    " FROM " +
                                                    PreferencesTable.TABLE_NAME + " WHERE " +
                                                    PreferencesTable.COLUMN_ROW_ID + "=" +
                                                    "1", null);
        }

        #endregion HELPER FUNCTIONS
    }
}
