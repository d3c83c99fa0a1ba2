using System.Data;
using System.Data.SQLite;
using System.Text;
using log4net;
using log4net.Config;

namespace RalnoVan.Model {
    /// <summary>
    /// This class handles connection with a SQLite database
    /// </summary>
    public sealed partial class DatabaseConnection : System.IDisposable {
        // log4net logger
        private static ILog _log;

        private SQLiteConnection _connection;
        private SQLiteDataAdapter _dataAdapter;
        private DataTable _dataTable;

        /// <summary>
        /// Constructor for the Database Connection class
        /// </summary>
        /// <param name="database"></param>
        public DatabaseConnection(string database) {
            // Opening happens here, so a connection failure throws from the constructor and no
            // object is returned.
            CreateConnection(database);
        }

        public DataTable MyDataTable {
            get { return _dataTable; }
            private set { _dataTable = value; }
        }

        // Get logger
        private static ILog Log {
            get {
                // Built on first use; Configure loads log4net settings from the application config
                // before the first logger is fetched.
                if (_log != null) return _log;
                XmlConfigurator.Configure();
                _log = LogManager.GetLogger(typeof (DatabaseConnection));
                return _log;
            }
        }

        /// <summary>
        /// Disposes. Implements IDisposable method.
        /// </summary>
        public void Dispose() {
            Log.Info("Database connection is closing");

            _connection.Close();
            if(MyDataTable != null) MyDataTable.Clear();
            if(_dataAdapter != null) _dataAdapter.Dispose();
            _connection.Dispose();
        }

        /// <summary>
        /// Runs SQL Command on SQLite database
        /// </summary>
        /// <param name="sb">SQL Command</param>
        /// <returns>Number of rows in result</returns>
        public int RunSqlCommand(StringBuilder sb) {
            var sql = sb.ToString();
            Log.InfoFormat("Running SQL Command: {0}", sql);

            _dataAdapter = new SQLiteDataAdapter(sql, _connection);
            try {
                // Each call makes a new table, so MyDataTable holds only the latest result, even
                // after a failed fill.
                MyDataTable = new DataTable();
                return _dataAdapter.Fill(MyDataTable);
            }
            catch (SQLiteException sqlEx) {
                Log.Warn(sqlEx.ToString());
                // -1 marks a failure, distinct from 0 for a query that returned no rows.
                return -1;
            }
            catch (System.Exception ex) {
                Log.Warn(ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Creates connection to a SQLite database with given name
        /// </summary>
        /// <param name="database">Name of SQLite database</param>
        private void CreateConnection(string database) {
            // The argument is a file path; without FailIfMissing, a path that does not exist
            // yields a new, empty database.
            var connectionString = "Data Source=" + database + ";Version=3;";
            _connection = new SQLiteConnection(connectionString);
            _connection.Open();
        }
    }
}
