using System;
using RalnoVan.Model.Interface;

namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// The step from store version 9 or 10 to 11. The project keeps no statements of it, so it
    /// refuses; <see cref="WifiSqlStore.VerifyDataStoreIntegrity"/> then reports the file as not usable.
    /// </summary>
    public class DatabaseUpgrade10To11 : AbstractDatabaseUpgrade
    {
        private readonly string _database;
        private readonly IDataStoreConnection _dbConnection;

        public DatabaseUpgrade10To11(string database, IDataStoreConnection dbConnection, bool isVersion9)
        {
            _database = database;
            _dbConnection = dbConnection;
        }

        public override void UpdateVersion(string newVersion)
        {
            throw new NotSupportedException("No upgrade from Wi-Fi store version 9 or 10 is kept.");
        }

        public override void Upgrade()
        {
            throw new NotSupportedException("No upgrade from Wi-Fi store version 9 or 10 is kept.");
        }

        protected override string GetDataStoreVersion()
        {
            return (string)_dbConnection.ExecuteScalarQuery(_database, SqlCommands.SelectDataStoreVersion);
        }
    }
}
