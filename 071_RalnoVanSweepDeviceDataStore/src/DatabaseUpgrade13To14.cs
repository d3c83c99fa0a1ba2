using System;
using System.Data.SQLite;
using RalnoVan.Model.Interface;
using RalnoVan.Model.Table;
using RalnoVan.DataStoreConnection;

namespace RalnoVan.SweepDeviceDataStore
{
    /// <summary>
    /// The DatabaseUpgrade13To14 class is responsible for handling the upgrade process 
    /// from database version 13 to version 14.
    /// 
    /// It creates the MarkingType compatibility table, adds the MarkingTypeID column
    /// to the SpectrumAnalyzerMetaData table and records the new database version.
    /// </summary>
    public class DatabaseUpgrade13To14 : AbstractDatabaseUpgrade
    {
        #region CONSTANTS
        protected const string CURRENT_NOTES_VERSION = "1.0";
        #endregion CONSTANTS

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
        public DatabaseUpgrade13To14(string database, IDataStoreConnection dbConnection)
        {
            this.database = database;
            // The "as" cast yields null when the connection is not a SqliteConnection, and every
            // later call then receives that null connection.
            this.mySqlConnection = dbConnection as SqliteConnection;
        }

        #endregion CONSTRUCTORS

        #region METHODS

        public override void UpdateVersion(string newVersion)
        {
            // Single quotes are doubled so the version stays a valid SQL string literal, and a
            // null version is written as an empty string rather than the text "null".
            string update = "UPDATE " + PreferencesTable.TABLE_NAME + " SET " +
                            PreferencesTable.COLUMN_VERSION + "='" + (newVersion ?? string.Empty).Replace("'", "''") + "' " +
                            "WHERE " + PreferencesTable.COLUMN_ROW_ID + "=" + PreferencesTable.VAL_FIRST_ROW;
            
            SQLFactory.ExecuteNonQuery(this.mySqlConnection, this.database, update, null);
        }
        /// <summary>
        /// Upgrades to version Database version V14 inside a transaction
        /// that is rolled back when a SQLite error occurs.
        /// </summary>
        public override void Upgrade()
        {
            try
            {
                // All three steps share one transaction, so a failure in any of them leaves the
                // database at version 13 with neither the table nor the column added.
                SQLFactory.BeginTransaction(this.mySqlConnection, this.database);
                this.CreateMarkingTypeCompatibilityTable();
                this.AddMarkingTypeIDColumnToSAMetaData();
                // The version is written last, inside the transaction, so it only changes when the
                // schema changes before it have succeeded.
                this.UpdateVersion(DatabaseUpgradeV13.CURRENT_DATABASE_VERSION);
                SQLFactory.CommitTransaction(this.mySqlConnection, this.database);
            }
            catch (SQLiteException)
            {
                SQLFactory.TryRollbackTransaction(this.mySqlConnection, this.database);
                throw;
            }
        }



        #region Private Method
        private void CreateMarkingTypeCompatibilityTable()
        {
            string updateStatement = MarkingTypeCompatibilityTable.MarkingTypeCompatibilityTableSQLCommand();
            SQLFactory.ExecuteNonQuery(this.mySqlConnection, this.database, updateStatement, null);
        }

        private void AddMarkingTypeIDColumnToSAMetaData()
        {
            // This step is not guarded by a column check, so running the upgrade on a table that
            // already has the column fails and rolls everything back.
            string sqlCommand = SpectrumMetaDataTable.AddMarkingTypeColumnSQLCommand();

            SQLFactory.ExecuteNonQuery(this.mySqlConnection, this.database, sqlCommand, null);
        }

        #endregion Private Method

        #endregion METHODS

        #region HELPER FUNCTIONS

        /// <summary>
        /// Gets the data store version.
        /// </summary>
        protected override string GetDataStoreVersion()
        {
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
