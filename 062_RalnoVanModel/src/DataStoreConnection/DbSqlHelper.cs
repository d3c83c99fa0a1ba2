using System.Data.Common;

namespace RalnoVan.DataStoreConnection
{
    /// <summary>
    /// Statements and reader helpers the database upgrade steps share.
    /// </summary>
    public static class DbSqlHelper
    {
        /// <summary>
        /// Reads the VALUE of the row whose KEY is the given key in a KEY/VALUE table (such as a
        /// recording's DATABASE_INFO). The key is one of the code's own names, never user data.
        /// </summary>
        public static string StatementWhereKeyEquals(string table, string key)
        {
            return "SELECT VALUE FROM " + table + " WHERE KEY='" + key.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Closes a reader unless it is closed already.
        /// </summary>
        public static void SafeClose(this DbDataReader reader)
        {
            if (reader != null && !reader.IsClosed)
            {
                reader.Close();
            }
        }
    }
}
