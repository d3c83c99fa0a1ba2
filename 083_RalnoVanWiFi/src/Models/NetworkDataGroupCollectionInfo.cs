/*
 * Pairs a filtered list of network data groups with the count of the full collection.
 */
using System.Collections.Generic;

using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class NetworkDataGroupCollectionInfo
  {
    public uint ItsFullCollectionCount { get; private set; }
    public IList<INetworkDataGroup> ItsFilteredCollection { get; private set; }
  }
}
