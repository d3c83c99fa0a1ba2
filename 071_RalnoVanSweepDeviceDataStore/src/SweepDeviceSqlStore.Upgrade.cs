using System;
using RalnoVan.DataStoreConnection;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.Model.Table;

namespace RalnoVan.SweepDeviceDataStore;

public sealed partial class SweepDeviceSqlStore
{
    /// <summary>
    /// Opening a recording of an older layout runs the upgrade steps its version calls for, each version
    /// read where its step keeps it: 1.1 in "version" (11 -> 12, or its recovery when that upgrade was
    /// cut off), 1.2 in DATABASE_INFO (12 -> 13), 13 and 14 in Preferences (13 -> 14, then 14 -> 15). A file
    /// the store made itself has none of these tables and is left as it is. The steps' progress is passed
    /// on as the store's own.
    /// </summary>
    private void UpgradeDataStore(string dataPath)
    {
        if (StoredVersion(dataPath, "version", "SELECT dataVersion FROM version") == "1.1")
        {
            var upgrade = new DatabaseUpgrade11To12(dataPath, DbConnection);
            Perform(upgrade, DbConnection.HasTable(dataPath, "poi_upgradeTable") ? upgrade.AttemptRecovery : upgrade.Upgrade);
            upgrade.UpdateVersion("1.2");
        }

        if (StoredVersion(dataPath, "DATABASE_INFO", DbSqlHelper.StatementWhereKeyEquals("DATABASE_INFO", "WIFI_VERSION")) == "1.2")
        {
            var upgrade = new DatabaseUpgrade12To13(dataPath, DbConnection, "1.3");
            Perform(upgrade, upgrade.Upgrade);
            upgrade.UpdateVersion("1.3");
        }

        string preferencesVersion = "SELECT " + PreferencesTable.COLUMN_VERSION + " FROM " + PreferencesTable.TABLE_NAME +
                                    " WHERE " + PreferencesTable.COLUMN_ROW_ID + " = " + PreferencesTable.VAL_FIRST_ROW;
        if (StoredVersion(dataPath, PreferencesTable.TABLE_NAME, preferencesVersion) == "13")
        {
            var upgrade = new DatabaseUpgrade13To14(dataPath, DbConnection);
            Perform(upgrade, upgrade.Upgrade);
        }

        if (StoredVersion(dataPath, PreferencesTable.TABLE_NAME, preferencesVersion) == DatabaseUpgradeV13.CURRENT_DATABASE_VERSION)
        {
            var upgrade = new DatabaseUpgrade14To15(dataPath, DbConnection);
            Perform(upgrade, upgrade.Upgrade);
        }
    }

    private string StoredVersion(string dataPath, string table, string query)
    {
        return DbConnection.HasTable(dataPath, table) ? Convert.ToString(DbConnection.ExecuteScalarQuery(dataPath, query)) : null;
    }

    private void Perform(AbstractDatabaseUpgrade upgrade, Action step)
    {
        EventHandler<DataStoreStateEventArgs> passOn = (source, e) => DataStoreStateChangeEvent.Invoke(source, e);
        upgrade.DataStoreStateChangeEvent.Register(passOn);
        try
        {
            step();
        }
        finally
        {
            upgrade.DataStoreStateChangeEvent.Unregister(passOn);
        }
    }
}
