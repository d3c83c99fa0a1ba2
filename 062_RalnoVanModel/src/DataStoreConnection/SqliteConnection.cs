using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using RalnoVan.Model.Interface;

namespace RalnoVan.DataStoreConnection
{
    /// <summary>
    /// One SQLite connection shared by the data stores. It holds one file open at a time: a call
    /// naming another file closes the open one and opens the named one. Every call runs under
    /// ItsQueryLock, and every value reaches SQLite as a parameter.
    /// </summary>
    public class SqliteConnection : IDataStoreConnection
    {
        private readonly object _queryLock = new object();
        private SQLiteConnection _connection;
        private string _currentDatabase;
        private SQLiteTransaction _transaction;

        public bool IsClosed
        {
            get { return _connection == null || _connection.State == ConnectionState.Closed; }
        }

        public string ItsLiveDataPath { get; set; }

        public object ItsQueryLock
        {
            get { return _queryLock; }
        }

        public bool ItsReadOnlyFlag { get; set; }

        /// <summary>
        /// Builds a parameter for any of this connection's commands.
        /// </summary>
        public static DbParameter CreateParameter(string name, object value)
        {
            return new SQLiteParameter(name, value);
        }

        public void BeginTransaction(string database)
        {
            lock (_queryLock)
            {
                Connect(database);
                if (_transaction == null)
                {
                    _transaction = _connection.BeginTransaction();
                }
            }
        }

        public void CommitTransaction(string database)
        {
            lock (_queryLock)
            {
                Connect(database);
                if (_transaction != null)
                {
                    _transaction.Commit();
                    _transaction.Dispose();
                    _transaction = null;
                }
            }
        }

        /// <summary>
        /// Ends the open transaction by committing it.
        /// </summary>
        public void EndTransaction(string database)
        {
            CommitTransaction(database);
        }

        public void RollbackTransaction(string database)
        {
            lock (_queryLock)
            {
                Connect(database);
                if (_transaction != null)
                {
                    _transaction.Rollback();
                    _transaction.Dispose();
                    _transaction = null;
                }
            }
        }

        public void CloseConnection()
        {
            lock (_queryLock)
            {
                if (_transaction != null)
                {
                    _transaction.Dispose();
                    _transaction = null;
                }

                if (_connection != null)
                {
                    _connection.Close();
                    _connection.Dispose();
                    _connection = null;
                }

                _currentDatabase = null;
            }
        }

        public void Dispose()
        {
            CloseConnection();
        }

        /// <summary>
        /// Returns the first column of the first row, or null for no row or an SQL NULL.
        /// </summary>
        public object ExecuteScalarQuery(string database, string query, IEnumerable<DbParameter> parameters = null)
        {
            lock (_queryLock)
            {
                using (SQLiteCommand command = CreateCommand(database, query, parameters))
                {
                    object result = command.ExecuteScalar();
                    return result == DBNull.Value ? null : result;
                }
            }
        }

        public object ExecuteScalar(string database, string query, IEnumerable<DbParameter> parameters)
        {
            return ExecuteScalarQuery(database, query, parameters);
        }

        public int ExecuteNonQuery(string database, string query, IList<DbParameter> parameterList = null)
        {
            lock (_queryLock)
            {
                using (SQLiteCommand command = CreateCommand(database, query, parameterList))
                {
                    return command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// The reader stays open on the shared connection; the caller closes it.
        /// </summary>
        public DbDataReader GetReader(string database, string query, IList<DbParameter> parameters = null)
        {
            lock (_queryLock)
            {
                using (SQLiteCommand command = CreateCommand(database, query, parameters))
                {
                    return command.ExecuteReader();
                }
            }
        }

        public DbDataReader ExecuteReader(string database, string query, IList<DbParameter> parameters)
        {
            return GetReader(database, query, parameters);
        }

        /// <summary>
        /// Runs a counting query and returns its number (0 when it gives no row).
        /// </summary>
        public long GetCount(string database, string query)
        {
            return Convert.ToInt64(ExecuteScalarQuery(database, query) ?? 0L);
        }

        public string GetDatabaseVersion(string database)
        {
            return (string)ExecuteScalarQuery(database, "SELECT Version FROM Version;");
        }

        public void UpdateVersion(string database, string newVersion)
        {
            ExecuteNonQuery(database, "UPDATE Version SET Version = @version;",
                new List<DbParameter> { CreateParameter("@version", newVersion) });
        }

        public int GetMaxTableFieldValue(string database, string table, string field)
        {
            return Convert.ToInt32(ExecuteScalarQuery(database, "SELECT MAX(" + Quote(field) + ") FROM " + Quote(table)) ?? 0);
        }

        public object GetTableLastRecord(string database, string table)
        {
            return ExecuteScalarQuery(database, "SELECT * FROM " + Quote(table) + " ORDER BY rowid DESC LIMIT 1");
        }

        public int GetTableRowCount(string database, string table)
        {
            return (int)GetCount(database, "SELECT COUNT(*) FROM " + Quote(table));
        }

        public bool HasKey(string database, string table, long primaryKey)
        {
            return ExecuteScalarQuery(database, "SELECT 1 FROM " + Quote(table) + " WHERE rowid = @key",
                new List<DbParameter> { CreateParameter("@key", primaryKey) }) != null;
        }

        public bool HasTable(string database, string table)
        {
            return ExecuteScalarQuery(database, "SELECT name FROM sqlite_master WHERE type = 'table' AND name = @name",
                new List<DbParameter> { CreateParameter("@name", table) }) != null;
        }

        public bool TableExists(string database, string table)
        {
            return HasTable(database, table);
        }

        public DbCommand PrepareStatement(string database, string query, List<DbParameter> parameterList)
        {
            lock (_queryLock)
            {
                SQLiteCommand command = CreateCommand(database, query, parameterList);
                command.Prepare();
                return command;
            }
        }

        public int ExecutePreparedStatement(DbCommand command, string database)
        {
            lock (_queryLock)
            {
                Connect(database);
                command.Transaction = _transaction;
                return command.ExecuteNonQuery();
            }
        }

        private SQLiteCommand CreateCommand(string database, string query, IEnumerable<DbParameter> parameters)
        {
            Connect(database);
            SQLiteCommand command = new SQLiteCommand(query, _connection, _transaction);
            if (parameters != null)
            {
                foreach (DbParameter parameter in parameters)
                {
                    command.Parameters.Add(parameter);
                }
            }

            return command;
        }

        /// <summary>
        /// Opens the named file unless it is the one already open. A transaction left open on the
        /// previous file is rolled back when that file is closed.
        /// </summary>
        private void Connect(string database)
        {
            if (database == null)
            {
                throw new ArgumentNullException("database");
            }

            if (database == _currentDatabase && _connection != null)
            {
                if (_connection.State == ConnectionState.Closed)
                {
                    _connection.Open();
                }

                return;
            }

            CloseConnection();
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder { DataSource = database, ReadOnly = ItsReadOnlyFlag };
            _connection = new SQLiteConnection(builder.ConnectionString);
            _connection.Open();
            _currentDatabase = database;
        }

        private static string Quote(string identifier)
        {
            if (identifier == null)
            {
                throw new ArgumentNullException("identifier");
            }

            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }
    }
}
