using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;

namespace RalnoVan.DataStoreConnection
{
    /// <summary>
    /// Statements of the stores that write through a SqliteConnection. A query names its tables as
    /// '__DATABASE__'.Table; the placeholder stands for the open file's own schema (main). Values
    /// reach SQLite only as parameters.
    /// </summary>
    public static class SqlHelpers
    {
        private const string DatabasePlaceholder = "__DATABASE__";
        private const string OwnSchema = "main";

        public static void Dispose(SqliteConnection connection)
        {
            if (connection != null)
            {
                connection.Dispose();
            }
        }

        public static int ExecuteNonQuery(SqliteConnection connection, string database, string query, IList<DbParameter> parameters)
        {
            return connection.ExecuteNonQuery(database, Resolve(query), parameters);
        }

        public static DbDataReader ExecuteQuery(SqliteConnection connection, string database, string query, IList<DbParameter> parameters)
        {
            return connection.GetReader(database, Resolve(query), parameters);
        }

        public static object ExecuteScalar(SqliteConnection connection, string database, string query, IList<DbParameter> parameters)
        {
            return connection.ExecuteScalarQuery(database, Resolve(query), parameters);
        }

        /// <summary>
        /// Whether the table holds a row with this Id.
        /// </summary>
        public static bool Exists(SqliteConnection connection, string database, string table, long id)
        {
            return connection.ExecuteScalarQuery(database, "SELECT 1 FROM " + Quote(table) + " WHERE Id = @id",
                new List<DbParameter> { SqliteConnection.CreateParameter("@id", id) }) != null;
        }

        /// <summary>
        /// The largest value of the column, or 0 for an empty table.
        /// </summary>
        public static int GetMaxId(SqliteConnection connection, string database, string table, string column)
        {
            return connection.GetMaxTableFieldValue(database, table, column);
        }

        /// <summary>
        /// The version written in the file's Versions table, or null when it has none.
        /// </summary>
        public static string GetSchemaVersion(SqliteConnection connection, string database)
        {
            if (!connection.HasTable(database, "Versions"))
            {
                return null;
            }

            return Convert.ToString(connection.ExecuteScalarQuery(database, "SELECT VERSION FROM Versions LIMIT 1"), CultureInfo.InvariantCulture);
        }

        public static void SetSchemaVersion(SqliteConnection connection, string database, string version)
        {
            connection.ExecuteNonQuery(database, "UPDATE Versions SET VERSION = @version",
                new List<DbParameter> { SqliteConnection.CreateParameter("@version", version) });
        }

        /// <summary>
        /// After a failed statement: rolls back whatever transaction is open on the file.
        /// </summary>
        public static void Recover(SqliteConnection connection, string database)
        {
            connection.RollbackTransaction(database);
        }

        /// <summary>
        /// A time as the ticks of its UTC value.
        /// </summary>
        public static ulong ConvertDateTimeToUInt64(DateTime time)
        {
            return (ulong)time.ToUniversalTime().Ticks;
        }

        public static DateTime ConvertUInt64ToDateTime(ulong ticks)
        {
            return new DateTime((long)ticks, DateTimeKind.Utc);
        }

        private static string Resolve(string query)
        {
            return query.Replace(DatabasePlaceholder, OwnSchema);
        }

        private static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }
    }
}
