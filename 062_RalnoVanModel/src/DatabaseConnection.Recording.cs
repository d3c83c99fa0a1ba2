using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;

namespace RalnoVan.Model {
    /// <summary>
    /// The calls 062's recording database and its upgrade make: each names the database file it runs on
    /// and opens its own connection to it; ItsQueryLock keeps a migration apart from reads.
    /// </summary>
    public sealed partial class DatabaseConnection {
        private readonly object _queryLock = new object();

        public object ItsQueryLock {
            get { return _queryLock; }
        }

        private static SQLiteConnection Open(string database) {
            var connection = new SQLiteConnection("Data Source=" + database + ";Version=3;");
            connection.Open();
            return connection;
        }

        public int ExecuteNonQuery(string database, string sql, IEnumerable<SQLiteParameter> parameters = null) {
            using (SQLiteConnection connection = Open(database))
            using (var command = new SQLiteCommand(sql, connection)) {
                if (parameters != null) command.Parameters.AddRange(parameters.ToArray());
                return command.ExecuteNonQuery();
            }
        }

        public object ExecuteScalarQuery(string database, string sql) {
            using (SQLiteConnection connection = Open(database))
            using (var command = new SQLiteCommand(sql, connection)) {
                return command.ExecuteScalar();
            }
        }

        /// <summary>The reader closes its connection when it is closed.</summary>
        public SQLiteDataReader GetReader(string database, string sql) {
            SQLiteConnection connection = Open(database);
            var command = new SQLiteCommand(sql, connection);
            return command.ExecuteReader(CommandBehavior.CloseConnection);
        }

        public DataTable RunSqlCommand(string database, StringBuilder sb) {
            using (SQLiteConnection connection = Open(database))
            using (var adapter = new SQLiteDataAdapter(sb.ToString(), connection)) {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }

        public bool HasTable(string database, string table) {
            using (SQLiteConnection connection = Open(database))
            using (var command = new SQLiteCommand("select count(*) from sqlite_master where type = 'table' and name = @name", connection)) {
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
