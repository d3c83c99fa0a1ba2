/*
 * Adds an index on the Id column of the Tests table and then moves the stored data-store version
 * forward, both inside one transaction on the named database. The version lives in the MetaData
 * row whose Key is DataStoreVersion. That row is read by GetDataStoreVersion and written by
 * UpdateVersion. A SQLiteException from any step rolls the transaction back and is rethrown.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using RalnoVan.Model.Interface;

namespace RalnoVan.WifiDataStore
{
    public partial class DatabaseUpgrade13To14: AbstractDatabaseUpgrade
    {
        readonly string _database;
        readonly IDataStoreConnection _dbConnection;

        public DatabaseUpgrade13To14(string database, IDataStoreConnection dbConnection)
        {
            _database = database;
            _dbConnection = dbConnection;
        }

        /// <summary>
        /// The new version is bound as a parameter rather than pasted into the SQL text. If no
        /// DataStoreVersion row exists, the UPDATE changes nothing.
        /// </summary>
        public override void UpdateVersion(string newVersion)
        {
            string sql = "UPDATE MetaData SET Value = @VERSION WHERE Key = 'DataStoreVersion';";
            var parameters = new List<SQLiteParameter>();
            parameters.Add(DataStoreExtensionMethods.AddParameter("VERSION", newVersion));
            _dbConnection.ExecuteSqlStatement(_database, sql, parameters);
        }

        public override void Upgrade()
        {
            try
            {
                // The commit runs only after both the index and the version step succeed, so a
                // half-done upgrade is never committed.
                _dbConnection.BeginTransaction(_database);

                UpgradeTestsTable();

                UpdateDataStoreVersion(ToStoreVersion);
                _dbConnection.CommitTransaction(_database);
            }
            catch (SQLiteException)
            {
                _dbConnection.RollbackTransaction(_database);
                throw;
            }
        }

        private void UpgradeTestsTable()
        {
            // IF NOT EXISTS means a rerun finds the index already present and makes no change.
            _dbConnection.ExecuteSqlStatement(_database, "CREATE INDEX IF NOT EXISTS IX_Tests ON Tests (Id);", null);
        }

        protected override string GetDataStoreVersion()
        {
            return (string)_dbConnection.ExecuteScalar(_database, string.Format("SELECT Value FROM MetaData WHERE Key = '{0}';", "DataStoreVersion"), null);
        }
    }
}
