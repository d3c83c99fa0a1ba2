using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace RalnoVan.Model {
    /// <summary>
    /// The calls 062's recording database and its upgrade make: each names the database file it runs on
    /// and runs on the one connection this object keeps open to that file; ItsQueryLock keeps a migration apart from reads.
    /// </summary>
    public sealed partial class DatabaseConnection {
        private readonly object _queryLock = new object();

        public object ItsQueryLock {
            get { return _queryLock; }
        }

        private readonly Dictionary<string, SQLiteConnection> _connections = new Dictionary<string, SQLiteConnection>();

        /// <summary>
        /// The one connection this object keeps open to the database (so a BEGIN and its COMMIT run on one).
        /// </summary>
        private SQLiteConnection Open(string database) {
            lock (_connections) {
                if (!_connections.TryGetValue(database, out SQLiteConnection connection)) {
                    connection = new SQLiteConnection("Data Source=" + database + ";Version=3;");
                    connection.Open();
                    _connections.Add(database, connection);
                }
                return connection;
            }
        }

        public int ExecuteNonQuery(string database, string sql, IEnumerable<SQLiteParameter> parameters = null) {
            using (var command = new SQLiteCommand(sql, Open(database))) {
                if (parameters != null) command.Parameters.AddRange(parameters.ToArray());
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalarQuery(string database, string sql) {
            using (var command = new SQLiteCommand(sql, Open(database))) {
                return command.ExecuteScalar();
            }
        }

        public SQLiteDataReader GetReader(string database, string sql) {
            var command = new SQLiteCommand(sql, Open(database));
            return command.ExecuteReader();
        }

        /// <summary>
        /// As RunSqlCommand(StringBuilder): a statement SQLite refuses is logged and gives an empty table.
        /// </summary>
        public DataTable RunSqlCommand(string database, StringBuilder sb) {
            var table = new DataTable();
            try {
                using (var adapter = new SQLiteDataAdapter(sb.ToString(), Open(database))) {
                    adapter.Fill(table);
                }
            }
            catch (SQLiteException sqlEx) {
                Log.Warn(sqlEx.ToString());
            }
            return table;
        }

        public bool HasTable(string database, string table) {
            using (var command = new SQLiteCommand("select count(*) from sqlite_master where type = 'table' and name = @name", Open(database))) {
                command.Parameters.Add(new SQLiteParameter("@name", DbType.String) { Value = table });
                return System.Convert.ToInt32(command.ExecuteScalar()) > 0;
            }
        }

        public int GetTableRowCount(string database, string table) {
            return System.Convert.ToInt32(ExecuteScalarQuery(database, "select count(*) from [" + table + "]"));
        }

        public object GetTableLastRecord(string database, string table) {
            return ExecuteScalarQuery(database, "select * from [" + table + "] order by rowid desc limit 1");
        }
    }
}
