/*
 * Wraps one SQLite connection that moves between database files by path. Every public query first
 * calls ConnectDatabase. If the path is unchanged, ConnectDatabase reuses the current connection.
 * Otherwise it closes that connection and opens a new one: encrypted, read-only or plain,
 * depending on the password and read-only settings at that moment. Queries run under a single
 * shared lock and are logged. Some exception types are caught and logged as warnings, and the call
 * then returns 0, null or an empty table. Transactions are plain BEGIN, COMMIT and ROLLBACK
 * statements on the shared connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Text;

using RalnoVan.Diagnostics;

namespace RalnoVan.Model.Persistence
    {
/// <summary>
/// Provides an interface for low-level database queries.
/// </summary>
public class DatabaseConnection : IDisposable
    {
    #region Private Fields

    /// <summary>
    /// Guards every query and ConnectDatabase. Monitor locks are reentrant, so ConnectDatabase can
    /// lock again inside a query's lock. The lock is exposed through ItsQueryLock so callers can
    /// hold it across several calls.
    /// </summary>
    private readonly Object itemQueryLock = new Object();
    /// <summary>
    /// Path bound to mItsConnection. ConnectDatabase compares it with the requested path to decide
    /// between reusing the connection and switching files.
    /// </summary>
    private string mItsCurrentDatabase;
    private readonly Logger mItsLogger;
    private bool mItsActiveTransactionFlag;
    private SQLiteConnection mItsConnection;
    private string mItsDatabasePassword;
    /// <summary>
    /// Set only by SetDatabasePassword and UnprotectDatabasePassword. The password constructor
    /// stores the password without setting this flag, so encryption is applied only after
    /// SetDatabasePassword receives a non-empty value.
    /// </summary>
    private bool mItsPasswordProtected;
    /// <summary>
    /// Consulted only when the password flag is off, because password protection takes precedence
    /// in ConnectDatabase.
    /// </summary>
    private bool mItsIsReadOnly;

    #endregion

    #region Constructors

    public DatabaseConnection()
        {
        mItsLogger = new Logger(this);
        }

    public DatabaseConnection(string password)
        : this()
        {
        ItsDatabasePassword = password;
        }

    #endregion

    #region Public Properties

    public Boolean IsClosed
        {
        get
            {
            Boolean isClosed = true;
            if (mItsConnection != null)
                {
                    // Open, Connecting, Executing and Fetching all count as not closed; with no
                    // connection yet, the property reports closed.
                    isClosed = (mItsConnection.State == ConnectionState.Broken) || (mItsConnection.State == ConnectionState.Closed);
                }

            return isClosed;
            }
        }

    public Boolean ItsActiveTransactionFlag
        {
        get { return mItsActiveTransactionFlag; }
        private set { mItsActiveTransactionFlag = value; }
        }

    #endregion

    #region Protected Properties

    protected String ItsDatabasePassword
        {
        get { return mItsDatabasePassword; }
        set { mItsDatabasePassword = value; }
        }

    protected Boolean ItsPasswordProtected
        {
        get { return mItsPasswordProtected; }
        set { mItsPasswordProtected = value; }
        }
    #endregion

    #region Public Methods

    public Object ItsQueryLock
        {
        get { return itemQueryLock; }
        }

    public Boolean ItsReadOnlyFlag
        {
        get { return mItsIsReadOnly; }
        set { mItsIsReadOnly = value; }
        }

    public void Dispose()
        {
        mItsLogger.Debug($"Disposing {nameof(DatabaseConnection)}.");

        if (mItsConnection != null)
            {
            // Only the connection is released; the path and settings fields keep their values.
            mItsConnection.Dispose();
            }
        }

    /// <summary>
    /// The transaction lives on the shared connection. Any call that switches to another path
    /// before the commit closes the connection the transaction is running on.
    /// </summary>
    public void BeginTransaction(String database)
        {
        ConnectDatabase(database);

        // ReSharper disable ReturnValueOfPureMethodIsNotUsed
        ExecuteNonQuery(database, "BEGIN TRANSACTION;");
        // ReSharper restore ReturnValueOfPureMethodIsNotUsed

        ItsActiveTransactionFlag = true;
        }

    public void CommitTransaction(String database)
        {
        ConnectDatabase(database);

        // ReSharper disable ReturnValueOfPureMethodIsNotUsed
        ExecuteNonQuery(database, "COMMIT TRANSACTION;");
        // ReSharper restore ReturnValueOfPureMethodIsNotUsed

        ItsActiveTransactionFlag = false;
        }

    /// <summary>
    /// Returns the number of rows changed. Because the listed exceptions are caught, 0 means either
    /// no rows were changed or a failure was logged. SQLiteException is not caught and reaches the
    /// caller.
    /// </summary>
    public Int32 ExecuteNonQuery(String database, String query, IList<SQLiteParameter> parameterList)
        {
        Int32 lRowCount;

        lock (ItsQueryLock)
            {
            ConnectDatabase(database);

            mItsLogger.Info($"database: {database}, query: {query}");

            try
                {
                using (SQLiteCommand sqlCommand = new SQLiteCommand(query, mItsConnection))
                    {
                    if (parameterList != null)
                        {
                        foreach (SQLiteParameter parameter in parameterList)
                            {
                            sqlCommand.Parameters.Add(parameter);
                            }
                        }

                    lRowCount = sqlCommand.ExecuteNonQuery();
                    }
                }
            catch (InvalidOperationException ex)
                {
                mItsLogger.Warn(ex.ToString());
                lRowCount = 0;
                }
            catch (AccessViolationException ex)
                {
                mItsLogger.Warn(ex.ToString());
                lRowCount = 0;
                }
            catch (NullReferenceException ex)
                {
                mItsLogger.Warn(ex.ToString());
                lRowCount = 0;
                }
            }

        return lRowCount;
        }

    /// <summary>
    /// Shortcut for a statement without parameters.
    /// </summary>
    public Int32 ExecuteNonQuery(String database, String query)
        {
        return ExecuteNonQuery(database, query, null);
        }

    /// <summary>
    /// Returns the first column of the first row of the result.
    /// </summary>
    public Object ExecuteScalarQuery(String database, String query)
        {
        Object result;

        lock (ItsQueryLock)
            {
            ConnectDatabase(database);

            mItsLogger.Info($"database: {database}, query: {query}");
            try
                {
                using (SQLiteCommand sqlCommand = new SQLiteCommand(query, mItsConnection))
                    {
                    Object scalar = sqlCommand.ExecuteScalar();
                    // An empty result and a SQL NULL both come back as null, so callers can test a
                    // single value.
                    result = scalar != DBNull.Value ? scalar : null;
                    }
                }
            catch (InvalidOperationException ex)
                {
                mItsLogger.Warn(ex.ToString());
                result = null;
                }
            }

        return result;
        }

    /// <summary>
    /// Same as the overload above but with bound parameters; only InvalidOperationException is
    /// turned into null here.
    /// </summary>
    public Object ExecuteScalarQuery(String database, String query, IEnumerable<SQLiteParameter> parameters)
        {
        Object result;

        lock (ItsQueryLock)
            {
            ConnectDatabase(database);

            mItsLogger.Info($"database: {database}, query: {query}");
            try
                {
                using (SQLiteCommand sqlCommand = new SQLiteCommand(query, mItsConnection))
                    {
                    if (parameters != null)
                        {
                        foreach (SQLiteParameter parameter in parameters)
                            {
                            sqlCommand.Parameters.Add(parameter);
                            }
                        }

                    Object scalar = sqlCommand.ExecuteScalar();
                    result = scalar != DBNull.Value ? scalar : null;
                    }
                }
            catch (InvalidOperationException ex)
                {
                mItsLogger.Warn(ex.ToString());
                result = null;
                }
            }

        return result;
        }

    public String GetDatabaseVersion(String database)
        {
        // A direct cast, not a conversion, so the Version column must hold text for this to
        // succeed; an empty table gives null.
        return (String)ExecuteScalarQuery(database, "SELECT Version FROM Version;");
        }

    public Int32 GetMaxTableFieldValue(String database, String table, String field)
        {
        if (table == null)
            {
            throw new ArgumentNullException("table");
            }

        // Table and field are pasted into the SQL, so they must be plain identifiers.
        // Convert.ToInt32 turns null into 0, so an empty table gives 0. For example, MAX(Id) = 5
        // returns 5, while a maximum above Int32.MaxValue makes the conversion throw
        // OverflowException.
        String query = "SELECT MAX(" + field + ") FROM " + table;
        return Convert.ToInt32(ExecuteScalarQuery(database, query));
        }

    /// <summary>
    /// The reader is created under the lock but read by the caller after the lock is released. The
    /// caller owns the reader and disposes it; a caught failure returns null.
    /// </summary>
    public SQLiteDataReader GetReader(String database, String queryString)
        {
        SQLiteDataReader sqlDataReader;

        lock (ItsQueryLock)
            {
            mItsLogger.Info($"database: {database}, query: {queryString}");
            ConnectDatabase(database);

            try
                {
                using (SQLiteCommand sqlCommand = new SQLiteCommand(queryString, mItsConnection))
                    {
                    sqlDataReader = sqlCommand.ExecuteReader();
                    }
                }
            catch (InvalidOperationException ex)
                {
                mItsLogger.Warn(ex.ToString());
                sqlDataReader = null;
                }
            catch (AccessViolationException ex)
                {
                mItsLogger.Warn(ex.ToString());
                sqlDataReader = null;
                }
            }

        return sqlDataReader;
        }

    public object GetTableLastRecord(String database, String table)
        {
        if (table == null)
            {
            throw new ArgumentNullException("table");
            }

        // ExecuteScalar keeps only the first column of the row with the largest Id, so the result
        // is that single value, not the whole row. An empty table gives null.
        String query = "SELECT * FROM " + table + " WHERE Id IN (SELECT MAX(Id) FROM " + table + ");";
        return ExecuteScalarQuery(database, query);
        }

    public Int32 GetTableRowCount(String database, String table)
        {
        if (table == null)
            {
            throw new ArgumentNullException("table");
            }

        String query = "SELECT COUNT() FROM " + table;
        // A failure logged inside ExecuteScalarQuery yields null, which Convert.ToInt32 turns into
        // 0.
        return Convert.ToInt32(ExecuteScalarQuery(database, query));
        }

    public Boolean HasRecord(String database, String table, Int64 primaryKey)
        {
        if (String.IsNullOrEmpty(table))
            {
            throw new ArgumentNullException("table");
            }

        // The key is a long, so it is formatted as plain digits. Any row with that Id makes SELECT
        // 1 return 1, which is non-null.
        String query = "SELECT 1 FROM " + table + " WHERE Id = " + primaryKey;
        Object result = ExecuteScalarQuery(database, query);
        return result != null;
        }

    public Boolean HasTable(String database, String table)
        {
        if (String.IsNullOrEmpty(database))
            {
            throw new ArgumentNullException($"{nameof(database)} must not be empty.");
            }
        if (String.IsNullOrEmpty(table))
            {
            throw new ArgumentNullException("table");
            }

        String query = "SELECT * FROM sqlite_master WHERE type = \"table\" AND name = @name ORDER BY 1;";
        // The table name is bound as a parameter. A non-null first column means sqlite_master
        // holds a table entry with that name.
        return ExecuteScalarQuery(database, query, new[] { new SQLiteParameter("@name", table) }) != null;
        }

    public void RollbackTransaction(String database)
        {
        ConnectDatabase(database);

        Int32 result;

        // ReSharper disable ReturnValueOfPureMethodIsNotUsed
        result = ExecuteNonQuery(database, "ROLLBACK TRANSACTION");
        // ReSharper restore ReturnValueOfPureMethodIsNotUsed

        ItsActiveTransactionFlag = false;
        }

    /// <summary>
    /// Fills a DataTable through an adapter. On a caught exception, the query is logged again and
    /// the table is returned in whatever state Fill left it.
    /// </summary>
    public DataTable RunSqlCommand(String database, StringBuilder sb)
        {
        DataTable dataTable;
        String query;

        lock (ItsQueryLock)
            {
            mItsLogger.Info($"database: {database}, query: {sb.ToString()}");
            ConnectDatabase(database);

            dataTable = new DataTable();
            query = sb.ToString();
            mItsLogger.InfoFormat("RunSqlCommand(): Command = \"{0}\"", query);
            try
                {
                using (SQLiteDataAdapter adapter = new SQLiteDataAdapter(query, mItsConnection))
                    {
                    adapter.Fill(dataTable);
                    }
                }
            catch (InvalidOperationException ex)
                {
                mItsLogger.Warn(ex.ToString());
                mItsLogger.Warn(sb.ToString());
                return dataTable;
                }
            catch (AccessViolationException ex)
                {
                mItsLogger.Warn(ex.ToString());
                mItsLogger.Warn(sb.ToString());
                return dataTable;
                }
            }

        return dataTable;
        }

    public void SetDatabasePassword(String password)
        {
        // A null or empty password switches protection off. Either way, the change affects only
        // connections opened later for a different path.
        ItsPasswordProtected = !String.IsNullOrEmpty(password);
        ItsDatabasePassword = password;
        }

    public void UnprotectDatabasePassword(String database)
        {
        // Connects using the current settings, so the file must still be opened with its password
        // before the key can be removed.
        ConnectDatabase(database);

        ItsPasswordProtected = false;
        ItsDatabasePassword = String.Empty;

        // Changing the password to empty removes encryption from the file itself. The connection
        // is then closed, and the next call with the same path reopens this same object.
        mItsConnection.ChangePassword(String.Empty);
        mItsConnection.Close();
        }

    /// <summary>
    /// Updates the database version number.
    /// </summary>
    public void UpdateVersion(String database, String newVersion)
        {
        // There is no WHERE clause, so every row of Version receives the new value.
        String sql = "UPDATE Version SET Version = @version;";
        ExecuteNonQuery(database, sql, new List<SQLiteParameter> { new SQLiteParameter("@version", newVersion) });
        }

    #endregion

    #region Private Methods

    private void DisconnectDatabase()
        {
        // Closes the connection but keeps the object; it is only called when a path is already
        // recorded.
        mItsConnection.Close();
        }

    private void OpenUnprotectedDatabase(String database)
        {
        // With no FailIfMissing setting, System.Data.SQLite creates the file if it does not exist.
        String sConnection = "Data Source=" + database + ";UTF8Encoding=True;Datetimeformat=CurrentCulture";

        mItsConnection = new SQLiteConnection(sConnection);
        mItsConnection.Open();
        }

    private void ConnectDatabase(String database)
        {
        lock (ItsQueryLock)
            {
            // Only a Closed connection is reopened here; a Broken one is returned as it is.
            if (database == mItsCurrentDatabase)
                {
                //If trying to connect to the exact same database file,
                //just open the connection it doesn't already exist
                if (mItsConnection.State == ConnectionState.Closed)
                    {
                    mItsConnection.Open();
                    }

                return;
                }

            //Disconnect whatever DB file may be open.
            if (mItsCurrentDatabase != null)
                {
                // The previous file is closed before the switch.
                DisconnectDatabase();
                }

            // A null path leaves the old path recorded and its connection closed. A later call
            // with that old path then takes the first branch and reopens it.
            if (database == null)
                {
                return;
                }

            // The path is recorded before opening. If Open throws, a later call with the same path
            // retries Open on the new, unopened connection object.
            mItsCurrentDatabase = database;

            // Order of precedence: password, then read-only, then plain.
            if (ItsPasswordProtected)
                {
                OpenProtectedDatabase(ItsDatabasePassword, mItsCurrentDatabase);
                return;
                }

            if (ItsReadOnlyFlag)
                {
                OpenReadOnlyDatabase(mItsCurrentDatabase);
                return;
                }

            OpenUnprotectedDatabase(mItsCurrentDatabase);
            }
        }

    private void OpenProtectedDatabase(String password, String database)
        {
        // An existing file may or may not be encrypted yet. A missing file is created by Open and
        // then encrypted.
        Boolean dbExists = File.Exists(mItsCurrentDatabase);

        String sConnection = "Data Source=" + database + ";UTF8Encoding=True;Datetimeformat=CurrentCulture";
        mItsConnection = new SQLiteConnection(sConnection);
        if (dbExists)
            {
            try
                {
                mItsConnection.SetPassword(password);
                mItsConnection.Open();
                }
            catch (SQLiteException ex)
                {
                // Only this exact message is treated as "file not yet encrypted"; every other
                // SQLite error is rethrown.
                if (ex.Message != "sqlite3_open_v2: SQL logic error or missing database")
                    {
                    throw;
                    }

                // Try again, database isn't protected yet.
                mItsConnection.SetPassword(String.Empty);
                mItsConnection.Open();
                // Encrypts the previously plain file with the configured password, so later opens
                // take the first path.
                mItsConnection.ChangePassword(password);
                }
            }
        else
            {
            mItsConnection.Open();
            mItsConnection.ChangePassword(password);
            }
        }

    private void OpenReadOnlyDatabase(String database)
        {
        // Readonly=True makes SQLite reject writes on this connection.
        String sConnection = "Data Source=" + database + ";Readonly=True;UTF8Encoding=True;Datetimeformat=CurrentCulture";

        mItsConnection = new SQLiteConnection(sConnection);
        mItsConnection.Open();
        }
    #endregion
    }
}
