using RalnoVan.DataStoreConnection;

namespace RalnoVan.WifiDataStore
{
    public partial class DatabaseUpgrade12To13
    {
        /// <summary>
        /// A table name cannot be a parameter, so it goes in as a quoted identifier.
        /// </summary>
        private void DropTable(string table)
        {
            SqlHelpers.ExecuteNonQuery(mDbConnection, mDatabase, "DROP TABLE IF EXISTS \"" + table.Replace("\"", "\"\"") + "\";", null);
        }
    }
}
