using System.Collections.Generic;

namespace RalnoVan.Model
{
    /// <summary>
    /// What FileManager.TestDatabase found out about a file: every check starts as passed and a
    /// failing one clears its flag and sets Error.
    /// </summary>
    public sealed class DatabaseTestArgs
    {
        public DatabaseTestArgs(string database)
        {
            IsSqliteFile = true;
            HasSettings = true;
            IsHardwareVersionSupported = true;
            IsDBVersionSupported = true;
            IsWiSpyDatabase = true;
            HasWiSpyData = true;
            IsNetworkDatabase = true;
            HasNetworkData = true;
        }

        public string Error { get; set; }

        public bool IsSqliteFile { get; set; }

        public bool HasSettings { get; set; }

        public int StartSettingID { get; set; }

        public Dictionary<int, string> SettingsDict { get; set; }

        public HardwareVersion HardwareVersion { get; set; }

        public bool IsHardwareVersionSupported { get; set; }

        public string DBVersion { get; set; }

        public bool IsDBVersionSupported { get; set; }

        public bool IsWiSpyDatabase { get; set; }

        public bool HasWiSpyData { get; set; }

        public bool IsNetworkDatabase { get; set; }

        public bool HasNetworkData { get; set; }
    }
}
