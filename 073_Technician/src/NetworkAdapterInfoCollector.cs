/*
 * Reports the name of the selected network adapter under the Wi-Fi adapter key, as one of the
 * collectors that MEF supplies to the stats builder.
 */
using RalnoVan.Technician;
using RalnoVan.Technician.Interfaces;
using RalnoVan.WiFi.Services;
using System.Collections.Generic;
using System.ComponentModel.Composition;

[Export(typeof(ITechInfoCollector))]
class NetworkAdapterInfoCollector : ITechInfoCollector
{
  private readonly NetworkAdaptersProvider mItsNetworkAdaptersProvider;

  [ImportingConstructor]
  internal NetworkAdapterInfoCollector(NetworkAdaptersProvider networkAdaptersProvider)
  {
    mItsNetworkAdaptersProvider = networkAdaptersProvider;
  }

  public Dictionary<string, string> Collect()
  {
    var toReturn = new Dictionary<string, string>();
    // Without a selected adapter the dictionary comes back empty, and CanCollect returns false,
    // which makes the builder return nothing at all.
    if (CanCollect())
    {
      toReturn.Add(TechMagicStrings.WIFI_ADAPTER_KEY,
                  mItsNetworkAdaptersProvider.ItsSelectedNetworkAdapterInfo.ItsAdapterName);
    }

    return toReturn;
  }

  public bool CanCollect()
  {
    return mItsNetworkAdaptersProvider.ItsSelectedNetworkAdapterInfo != null;
  }
}
