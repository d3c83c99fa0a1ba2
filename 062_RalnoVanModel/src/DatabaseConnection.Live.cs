using System.IO;

namespace RalnoVan.Model {
    /// <summary>
    /// The connection 026's DataFileHandler opens for a device's live log: a new database of its own in the temp
    /// directory, as the other live databases of this model are made (a random name there).
    /// </summary>
    public sealed partial class DatabaseConnection {
        public DatabaseConnection()
            : this(LiveDatabase()) {
        }

        private static string LiveDatabase() {
            Directory.CreateDirectory(RalnoVan.Settings.Settings.DefaultTempDirectory);
            return RalnoVan.Settings.Settings.DefaultTempDirectory + Path.GetRandomFileName() + @".sqlite3";
        }
    }
}
