/*
 * Exposes the adapters as a read-only collection that is set only inside the class.
 */
using System.Collections.ObjectModel;

namespace RalnoVan.WiFi.Models
{
  public partial class NetworkAdapterListInfo
  {
    public ReadOnlyCollection<NetworkAdapterInfo> ItsNetworkAdapters { get; private set; }
  }
}
