/*
 * Holds a settable target version string for a database upgrade, plus a private migration log
 * string.
 */
using System.Data.SQLite;
using RalnoVan.DataStoreConnection.SQLite;
using RalnoVan.Diagnostics;
using RalnoVan.SweepDeviceBase;
using RalnoVan.Model.Announcements;
using RalnoVan.Model.Charts;

namespace RalnoVan.WiSpyDataStore
{
    public class DatabaseUpgradeInfo
    {
        public string ItsNewVersion { get; set; }

        private string _MigrationLog;
    }
}
