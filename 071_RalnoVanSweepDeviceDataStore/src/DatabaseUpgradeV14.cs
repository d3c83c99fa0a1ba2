namespace RalnoVan.SweepDeviceDataStore
{
    /// <summary>
    /// The database version DatabaseUpgrade14To15 records once the device type column is in.
    /// </summary>
    public static class DatabaseUpgradeV14
    {
        public const string CurrentDatabaseVersion = "15";
    }
}
