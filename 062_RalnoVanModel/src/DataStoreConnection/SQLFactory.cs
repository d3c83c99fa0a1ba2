using System;
using System.Collections.Generic;
using System.Data.Common;

namespace RalnoVan.DataStoreConnection
{
    /// <summary>
    /// Static shortcuts over a SqliteConnection for the database upgrade classes.
    /// </summary>
    public static class SQLFactory
    {
        public static int ExecuteNonQuery(SqliteConnection connection, string database, string query, IList<DbParameter> parameters)
        {
            return Require(connection).ExecuteNonQuery(database, query, parameters);
        }

        public static object ExecuteScalar(SqliteConnection connection, string database, string query, IList<DbParameter> parameters)
        {
            return Require(connection).ExecuteScalarQuery(database, query, parameters);
        }

        /// <summary>
        /// The reader stays open on the connection; the caller closes it.
        /// </summary>
        public static DbDataReader ExecuteDataReader(SqliteConnection connection, string database, string query, IList<DbParameter> parameters)
        {
            return Require(connection).GetReader(database, query, parameters);
        }

        /// <summary>
        /// The value of the named column of the reader's current row; null for an SQL NULL.
        /// </summary>
        public static object GetSQLValu(DbDataReader reader, string column)
        {
            object value = reader[column];
            return value == DBNull.Value ? null : value;
        }

        public static void BeginTransaction(SqliteConnection connection, string database)
        {
            Require(connection).BeginTransaction(database);
        }

        public static void CommitTransaction(SqliteConnection connection, string database)
        {
            Require(connection).CommitTransaction(database);
        }

        /// <summary>
        /// Rolls back the open transaction; a failure to do so is only traced, so the caller's
        /// own exception is the one that travels on.
        /// </summary>
        public static void TryRollbackTransaction(SqliteConnection connection, string database)
        {
            try
            {
                Require(connection).RollbackTransaction(database);
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceWarning("Rollback failed: " + ex.Message);
            }
        }

        private static SqliteConnection Require(SqliteConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection", "The database upgrade needs a SqliteConnection.");
            }

            return connection;
        }
    }
}
