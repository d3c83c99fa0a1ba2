using System.Collections.Generic;
using System.ComponentModel.Composition;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Services
{
  /// <summary>
  /// Shared through MEF. Keeps the list of wireless adapters and which one is selected.
  /// </summary>
  [Export]
  public partial class NetworkAdaptersProvider
  {
    private readonly IEventAggregator _eventAggregator;

    /// <summary>
    /// Sets and gets the selected wireless network adapter info object. A new choice is announced once, in
    /// NetworkAdapterSelectedEvent, which the scan start answers.
    /// </summary>
    public NetworkAdapterInfo ItsSelectedNetworkAdapterInfo
    {
      get { return _selectedNetworkAdapterInfo; }
      set
      {
        if (value == _selectedNetworkAdapterInfo)
        {
          return;
        }
        _selectedNetworkAdapterInfo = value;
        _eventAggregator.GetEvent<NetworkAdapterSelectedEvent>().Publish(value);
      }
    }
    private NetworkAdapterInfo _selectedNetworkAdapterInfo;
    private List<NetworkAdapterInfo> _networkAdapterInfoList;
  }
}
