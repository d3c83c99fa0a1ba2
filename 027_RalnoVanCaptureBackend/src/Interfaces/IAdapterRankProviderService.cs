namespace RalnoVan.Capture.Backend.Interfaces
{
    /// <summary>
    /// The Adapter Rank Provider Service contains methods used for the provision of Adapter Rank. Used primarily for
    /// determining hierarchy of network adapters.
    /// </summary>
    public interface IAdapterRankProviderService
    {
        /// <summary>
        /// Get the Rank based on the adapter name, which is used to determine hierarchy of network adapters.
        /// </summary>
        /// <param name="name"> The adapter name to be used for ranking </param>
        /// <returns> The rank of the adapter </returns>
        int GetAdapterRankBasedOnName(string name);
    }
}
