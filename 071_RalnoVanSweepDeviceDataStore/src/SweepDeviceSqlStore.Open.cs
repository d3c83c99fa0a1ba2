namespace RalnoVan.SweepDeviceDataStore;

public sealed partial class SweepDeviceSqlStore
{
    /// <summary>
    /// Opens the store on the file it records into (its live data path), creating the session and
    /// sweep tables the file lacks; a store with no live file set opens nothing.
    /// </summary>
    public void Open()
    {
        if (!string.IsNullOrEmpty(ItsLiveDataPath))
        {
            OpenDataModel(ItsLiveDataPath);
        }
    }
}
