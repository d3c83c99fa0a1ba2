using System;
using System.Collections.Generic;
using System.Data.Common;

namespace RalnoVan.Model.Interface
{
    /// <summary>
    /// provides a modular interface for all data connections for SQL.
    /// </summary>
    public interface IDataStoreConnection : IDisposable
    {
        /// <summary>
        ///     ItsConnectionClosedFlag returns a boolean value which reflects
        ///     the connection open/close state.
        /// </summary>
        bool IsClosed { get; }

        /// <summary>
        /// the path to the live file data alert.kishudb
        /// </summary>
        string ItsLiveDataPath { get; }

        /// <summary>
        /// Locking object used for queries.
        /// </summary>
        object ItsQueryLock { get; }

        /// <summary>
        /// returns whether or not the readOnlyFlag is set on this connection.
        /// </summary>
        bool ItsReadOnlyFlag { get; set; }

        /// <summary>
        /// Begin a database transaction, which is used to accelerate log speeds.
        /// </summary>
        /// <param name="database">the database</param>
        void BeginTransaction(string database);

        /// <summary>
        /// commit a transaction to remove it from cache and place it in the DB.
        /// </summary>
        /// <param name="database">the database</param>
        void CommitTransaction(string database);

        /// <summary>
        /// Close connection and belongings.
        /// </summary>
        void CloseConnection();

        /// <summary>
        /// used to perform a scalar query, return one object.
        /// </summary>
        /// <param name="database">Database the query is against</param>
        /// <param name="query">Query string (with @1 @2 inside of it) for the parameters.</param>
        /// <param name="parameters">IEnumerable of parameters; they are assigned @1, @2, @3 in the order they come in.</param>
        /// <returns>Object, to be cast to the appropriate thing.</returns>
        object ExecuteScalarQuery(string database, string query, IEnumerable<DbParameter> parameters = null);

        /// <summary>
        /// retrieve the data from a specific table for a specific data store file
        /// </summary>
        /// <param name="database">the name of the database to select the data from</param>
        /// <param name="query">the select SQL query to run against the database</param>
        /// <param name="parameters">the values to use in the SQL statement</param>
        /// <returns>a datareader with all of the requested data</returns>
        DbDataReader GetReader(string database, string query, IList<DbParameter> parameters = null);

        /// <summary>
        /// Counts the number of rows affected by the particular query.
        /// </summary>
        /// <param name="database">database to execute this query on</param>
        /// <param name="query">A sql query to execute</param>
        /// <param name="parameterList">list of database parameters to use in the query</param>
        /// <returns></returns>
        int ExecuteNonQuery(string database, string query, IList<DbParameter> parameterList = null);

        /// <summary>
        /// queries the version of the database
        /// </summary>
        /// <param name="database">the database to query</param>
        /// <returns>a string value of the database version</returns>
        string GetDatabaseVersion(string database);

        /// <summary>
        /// gets the maximum value of any field in a particular table of the database
        /// </summary>
        /// <param name="database">database to connect to</param>
        /// <param name="table">table to retreive the max value from</param>
        /// <param name="field">field used to retreive the max value</param>
        /// <returns>returns an int value indicating the maximum value in the table</returns>
        int GetMaxTableFieldValue(string database, string table, string field);

        /// <summary>
        /// get the last record inserted
        /// </summary>
        /// <param name="database">database to query</param>
        /// <param name="table">table to query</param>
        /// <returns>object indicating the last record</returns>
        object GetTableLastRecord(string database, string table);

        /// <summary>
        /// returns a count of the records in a table
        /// </summary>
        /// <param name="database">database to return the value for</param>
        /// <param name="table">the table to count records From</param>
        /// <returns>an int value of the number of records in the table</returns>
        int GetTableRowCount(string database, string table);

        /// <summary>
        /// returns a bool value indicating if the primary key passed for the table and database is present or not
        /// </summary>
        /// <param name="database">database to query</param>
        /// <param name="table">table to query</param>
        /// <param name="primaryKey">the primary key value to query for</param>
        /// <returns>true if the key exists, false otherwise</returns>
        bool HasKey(string database, string table, long primaryKey);

        /// <summary>
        /// queries the database for the presence of the named table
        /// </summary>
        /// <param name="database">database to query</param>
        /// <param name="table">table to check for presence</param>
        /// <returns>bool if the table exists or not</returns>
        bool HasTable(string database, string table);

        /// <summary>
        /// Rolls back a particular transaction if it isn't already committed to data store
        /// </summary>
        /// <param name="database">the database being locked</param>
        void RollbackTransaction(string database);

        /// <summary>
        /// attempts to update the version inside the database passed
        /// <remarks>only operates on the compiled database version</remarks>
        /// </summary>
        /// <param name="database">the database to update</param>
        /// <param name="newVersion">the new version string</param>
        void UpdateVersion(string database, string newVersion);

        /// <summary>
        /// Prepares a statement for transnational or repeated use, and returns
        /// a DbCommand object to pass back in and execute. 
        /// </summary>
        /// <param name="database">Database this statement is against.</param>
        /// <param name="query">Query string to insert as a command.</param>
        /// <param name="parameterList">Parameters to enter. Will be sorted in order.</param>
        /// <returns>DbCommand that was prepared.</returns>
        DbCommand PrepareStatement(string database, string query, List<DbParameter> parameterList);

        /// <summary>
        /// Executes a command that was prepared via PrepareCommand. We can't control the return because
        /// we don't know what exactly it returns until we run it.
        /// </summary>
        /// <param name="command">DbCommand to execute, preferably one generated by our own Prepare function.</param>
        /// <param name="database">The database that's being queried.</param>
        /// <returns></returns>
        int ExecutePreparedStatement(DbCommand command, string database);
    }
}
