namespace RalnoVan.WifiDataStore
{
    public partial class DatabaseUpgrade13To14
    {
        private const string ToStoreVersion = DataStoreVersions.Current;

        private void UpdateDataStoreVersion(string newVersion)
        {
            UpdateVersion(newVersion);
        }
    }
}
