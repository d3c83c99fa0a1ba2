/*
 * Maps an integer code to a negative result value through a fixed switch, with no state and no
 * database access; unlisted codes fall back to -1.
 */
using System.Data.SQLite;
using System.Data.SqlClient;
using RalnoVan.DataStoreConnection;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.WifiDataStore.Interface;

namespace RalnoVan.WifiDataStore {
    public class DatabaseUpgrade14To15 : AbstractDatabaseUpgrade {
        /// <summary>
        /// For example, MapCode(60) returns -123; 59 and any code without a case both return -1, so
        /// the result alone does not distinguish them.
        /// </summary>
        internal static int MapCode(int code) {
            switch (code) {
                case 58:
                    return -122;
                case 59:
                    return -1;
                case 60:
                    return -123;
                case 61:
                    return -118;
                case 68:
                    return -9;
                case 69:
                    return -6;
                default:
                    return -1;
            }
        }
    }
}
