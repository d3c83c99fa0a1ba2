/*
 * Names an adapter and holds its GUID and connected MAC address.
 */
using System;

using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class NetworkAdapterInfo
  {
    public string ItsAdapterName { get; set; }
    public IMacAddress ItsConnectedMacAddress { get; set; }
    public Guid ItsGuid { get; set; }
  }
}
