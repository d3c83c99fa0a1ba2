using System.Collections.Generic;
using System.ComponentModel.Composition;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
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
    /// Sets and gets the selected wireless network adapter info object.
    /// </summary>
    public NetworkAdapterInfo ItsSelectedNetworkAdapterInfo { get; set; }
    private List<NetworkAdapterInfo> _networkAdapterInfoList;
  }
}
