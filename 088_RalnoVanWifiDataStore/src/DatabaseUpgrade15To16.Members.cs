using System.Data.SQLite;

namespace RalnoVan.WifiDataStore
{
    public partial class DatabaseUpgrade15To16
    {
        private const string ToStoreVersion = "16";

        /// <summary>
        /// As its neighbouring steps: the step's statement and the new version in one transaction,
        /// rolled back on a database error.
        /// </summary>
        public override void Upgrade()
        {
            try
            {
                _dbConnection.BeginTransaction(_connectionString);
                RunUpgradeStatement();
                UpdateVersion(ToStoreVersion);
                _dbConnection.CommitTransaction(_connectionString);
            }
            catch (SQLiteException)
            {
                _dbConnection.RollbackTransaction(_connectionString);
                throw;
            }
        }
    }
}
