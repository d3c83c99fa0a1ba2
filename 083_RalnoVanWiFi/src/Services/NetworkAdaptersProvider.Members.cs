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
    /// NetworkAdapterListUpdatedEvent after each change, and the adapter last selected.
    /// </summary>
    [ImportingConstructor]
    public NetworkAdaptersProvider(IEventAggregator eventAggregator)
    {
      _eventAggregator = eventAggregator;
      _networkAdapterInfoList = new List<NetworkAdapterInfo>();
      _eventAggregator.GetEvent<NetworkAdapterAddedEvent>().Subscribe(OnAdapterAdded);
      _eventAggregator.GetEvent<NetworkAdapterRemovedEvent>().Subscribe(OnAdapterRemoved);
      _eventAggregator.GetEvent<NetworkAdapterSelectedEvent>().Subscribe(adapter => ItsSelectedNetworkAdapterInfo = adapter);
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
        _networkAdapterInfoList.RemoveAll(known => known.ItsGuid == adapter.ItsGuid);
        _networkAdapterInfoList.Add(adapter);
        list = new NetworkAdapterListInfo(_networkAdapterInfoList);
      }
      _eventAggregator.GetEvent<NetworkAdapterListUpdatedEvent>().Publish(list);
    }

    private void OnAdapterRemoved(NetworkAdapterInfo adapter)
    {
      NetworkAdapterListInfo list;
      lock (_networkAdapterInfoList)
      {
        _networkAdapterInfoList.RemoveAll(known => known.ItsGuid == adapter.ItsGuid);
        list = new NetworkAdapterListInfo(_networkAdapterInfoList);
      }
      _eventAggregator.GetEvent<NetworkAdapterListUpdatedEvent>().Publish(list);
    }
  }
}
