using System.Collections.Generic;
using System.Linq;
using System.Data.Common;
using System.Data.SQLite;
using RalnoVan.DataStoreConnection;
using RalnoVan.Model.Interface;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WifiDataStore
{
    /// <summary>
    /// Builds the parameters of the upgrade statements.
    /// </summary>
    internal static class DbFactory
    {
        internal static DbParameter CreateDbParameter(string name, object value)
        {
            return SqliteConnection.CreateParameter(name, value);
        }
    }

    /// <summary>
    /// Parameters named without their '@', as the upgrades name them.
    /// </summary>
    internal static class DataStoreExtensionMethods
    {
        internal static SQLiteParameter AddParameter(string name, object value)
        {
            return new SQLiteParameter("@" + name, value);
        }
    }

    internal static class SafeFactory
    {
        /// <summary>
        /// A stored address that does not parse gives the all-zero address, never null.
        /// </summary>
        internal static IMacAddress CreateSafeNonNullMacAddress(string address)
        {
            try
            {
                return new MacAddress(address);
            }
            catch (System.FormatException)
            {
                return new MacAddress(new byte[6]);
            }
        }
    }

    /// <summary>
    /// The security text in the form <see cref="WiFiModelConvert"/> keeps it.
    /// </summary>
    internal static class AuthEncryptionConverter
    {
        internal static WlanEncryption GetEncryption(string security)
        {
            return WiFiModelConvert.ToWlanEncryption(security);
        }

        internal static WlanAuthentication GetAuthentication(string security)
        {
            return WiFiModelConvert.ToWlanAuthentication(security);
        }

        internal static string Combine(WlanAuthentication authentication, WlanEncryption encryption)
        {
            return WiFiModelConvert.ToSecurityString(authentication, encryption);
        }
    }

    /// <summary>
    /// Joins the pieces of an upgrade statement.
    /// </summary>
    internal static class SqlFormatter
    {
        internal static string Concat(params string[] parts)
        {
            return string.Concat(parts);
        }
    }

    /// <summary>
    /// The statement and setting calls DatabaseUpgrade15To16 makes on the connection.
    /// </summary>
    internal static class DataStoreCommands
    {
        internal static int ExecuteNonQuery(IDataStoreConnection connection, string database, string statement, IList<DbParameter> parameters)
        {
            return connection.ExecuteNonQuery(database, statement, parameters);
        }
    }

    internal static class DataStoreQueries
    {
        /// <summary>
        /// A value of the store's MetaData (Key, Value) table; the default when the key has none.
        /// </summary>
        internal static object GetSettingValue(IDataStoreConnection connection, string database, string key, object defaultValue)
        {
            object value = connection.ExecuteScalarQuery(database, "SELECT Value FROM MetaData WHERE Key = @KEY;",
                new DbParameter[] { DataStoreExtensionMethods.AddParameter("KEY", key) });
            return value == null || value is System.DBNull ? defaultValue : value;
        }
    }

    /// <summary>
    /// The transaction calls of the upgrades, on the shared connection.
    /// </summary>
    internal static class UpgradeSqlCalls
    {
        extension(SqlHelpers)
        {
            internal static void BeginTransaction(SqliteConnection connection, string database) => connection.BeginTransaction(database);
            internal static void CommitTransaction(SqliteConnection connection, string database) => connection.CommitTransaction(database);
            internal static void RollbackTransaction(SqliteConnection connection, string database) => connection.RollbackTransaction(database);
            internal static DbDataReader ExecuteReader(SqliteConnection connection, string database, string query, IList<DbParameter> parameters) => SqlHelpers.ExecuteQuery(connection, database, query, parameters);
        }

        extension(IDataStoreConnection connection)
        {
            internal int ExecuteSqlStatement(string database, string query, IEnumerable<DbParameter> parameters) => connection.ExecuteNonQuery(database, query, parameters?.ToList());
            internal object ExecuteScalar(string database, string query, IEnumerable<DbParameter> parameters) => connection.ExecuteScalarQuery(database, query, parameters);
        }
    }
}
