using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace RalnoVan.WiFi.Models
{
  public partial class NetworkAdapterListInfo
  {
    public NetworkAdapterListInfo(IEnumerable<NetworkAdapterInfo> adapters)
    {
      ItsNetworkAdapters = new List<NetworkAdapterInfo>(adapters).AsReadOnly();
    }

    // The name the spectrum program's device manager reads the list by.
    public ReadOnlyCollection<NetworkAdapterInfo> NetworkAdapterInfoList { get { return ItsNetworkAdapters; } }
  }
}
