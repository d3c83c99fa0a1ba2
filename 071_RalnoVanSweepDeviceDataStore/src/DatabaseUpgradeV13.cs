namespace RalnoVan.SweepDeviceDataStore
{
    /// <summary>
    /// The database version DatabaseUpgrade13To14 records once its schema changes are made.
    /// </summary>
    public static class DatabaseUpgradeV13
    {
        public const string CURRENT_DATABASE_VERSION = "14";
    }
}
