namespace RalnoVan.Model.Interface
{
    public partial interface IDataStore
    {
        /// <summary>
        /// true while the store has its data file open
        /// </summary>
        bool IsOpen();
    }
}
