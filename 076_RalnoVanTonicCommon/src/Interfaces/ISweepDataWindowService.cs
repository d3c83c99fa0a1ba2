namespace RalnoVan.Tonic.Common.Interfaces
{
    /// <summary>
    /// The sweeps the views show: collected while a device captures, cleared on a reset.
    /// </summary>
    public interface ISweepDataWindowService
    {
        void StartCollectLiveData();

        void StopCollectLiveData();

        void ClearElementCollections();
    }
}
