namespace RalnoVan.WifiDataStore
{
    public sealed partial class WifiSqlStore
    {
        /// <summary>
        /// Opens the store on the file it records into (its live data path), creating the tables the
        /// file lacks; a loaded recording stays the current file. A store with no live file set opens
        /// nothing.
        /// </summary>
        public void Open()
        {
            if (string.IsNullOrEmpty(ItsLiveDataPath))
            {
                return;
            }

            InitializeDataStoreSchema(ItsLiveDataPath);
            ItsDataStoreInitializedFlag = true;
        }
    }
}
