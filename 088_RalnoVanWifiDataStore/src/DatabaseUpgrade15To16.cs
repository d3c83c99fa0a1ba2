/*
 * Moves a data store from schema version 15 to 16 by running statements through DataStoreCommands
 * on a held connection and connection string, and reads the current version back from the
 * DbVersion setting.
 */
using RalnoVan.Model.Interface;

namespace RalnoVan.WifiDataStore
{
    public partial class DatabaseUpgrade15To16 : AbstractDatabaseUpgrade
    {
        readonly string _connectionString;
        readonly IDataStoreConnection _dbConnection;

        public DatabaseUpgrade15To16(string database, IDataStoreConnection dbConnection)
        {
            _connectionString = database;
            _dbConnection = dbConnection;
        }

        public override void UpdateVersion(string newVersion)
        {
            // Builds the version-write statement by joining two stored SQL fragments around
            // newVersion.
            string update = SqlFormatter.Concat(StringResources.GetString(29380), newVersion, StringResources.GetString(30514));
            DataStoreCommands.ExecuteNonQuery(_dbConnection, _connectionString, update, null);
        }

        private void RunUpgradeStatement()
        {
            DataStoreCommands.ExecuteNonQuery(_dbConnection, _connectionString, StringResources.GetString(22823), null);
        }

        protected override string GetDataStoreVersion()
        {
            // The cast throws InvalidCastException if the stored setting is a non-string value,
            // and a null result comes back as null.
            return (string)DataStoreQueries.GetSettingValue(_dbConnection, _connectionString, "DbVersion", null);
        }
    }
}
