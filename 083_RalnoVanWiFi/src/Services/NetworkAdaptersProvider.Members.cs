using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
  public partial class NetworkAdaptersProvider
  {
    /// <summary>
    /// Follows the adapters the scanner announces as added or removed, publishing the whole list in
    /// NetworkAdapterListUpdatedEvent after each change.
    /// </summary>
    [ImportingConstructor]
    public NetworkAdaptersProvider(IEventAggregator eventAggregator)
    {
      _eventAggregator = eventAggregator;
      _networkAdapterInfoList = new List<NetworkAdapterInfo>();
      _eventAggregator.GetEvent<NetworkAdapterAddedEvent>().Subscribe(OnAdapterAdded);
      _eventAggregator.GetEvent<NetworkAdapterRemovedEvent>().Subscribe(OnAdapterRemoved);
    }

    /// <summary>
    /// The adapter in use: the one last selected; null before a selection.
    /// </summary>
    public NetworkAdapterInfo GetActiveWiFiAdapter()
    {
      return ItsSelectedNetworkAdapterInfo;
    }

    private void OnAdapterAdded(NetworkAdapterInfo adapter)
    {
      NetworkAdapterListInfo list;
      lock (_networkAdapterInfoList)
      {
        _networkAdapterInfoList.RemoveAll(known => IsSameAdapter(known, adapter));
        _networkAdapterInfoList.Add(adapter);
        list = new NetworkAdapterListInfo(_networkAdapterInfoList);
      }
      // With none selected yet, the first adapter announced (the scanner announces the connected one first)
      // becomes the selection, before the menus check the selected adapter in the new list.
      if (ItsSelectedNetworkAdapterInfo == null)
      {
        ItsSelectedNetworkAdapterInfo = adapter;
      }
      _eventAggregator.GetEvent<NetworkAdapterListUpdatedEvent>().Publish(list);
    }

    private void OnAdapterRemoved(NetworkAdapterInfo adapter)
    {
      NetworkAdapterListInfo list;
      lock (_networkAdapterInfoList)
      {
        _networkAdapterInfoList.RemoveAll(known => IsSameAdapter(known, adapter));
        list = new NetworkAdapterListInfo(_networkAdapterInfoList);
      }
      _eventAggregator.GetEvent<NetworkAdapterListUpdatedEvent>().Publish(list);
    }

    /// <summary>
    /// One adapter by its GUID and name: the Mac's interfaces have no GUID, so there the name tells them apart.
    /// </summary>
    private static bool IsSameAdapter(NetworkAdapterInfo known, NetworkAdapterInfo adapter)
    {
      return known.ItsGuid == adapter.ItsGuid && known.ItsAdapterName == adapter.ItsAdapterName;
    }
  }
}
