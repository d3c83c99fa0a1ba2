using System.Collections.Generic;

using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class NetworkDataGroupCollectionInfo
  {
    public NetworkDataGroupCollectionInfo(IList<INetworkDataGroup> filteredCollection, uint fullCollectionCount)
    {
      ItsFilteredCollection = filteredCollection;
      ItsFullCollectionCount = fullCollectionCount;
    }
  }
}
