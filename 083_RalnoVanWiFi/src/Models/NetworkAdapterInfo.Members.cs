using System;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class NetworkAdapterInfo
  {
    // Names the scanners use for the same adapter.
    public Guid InterfaceGuid { get { return ItsGuid; } set { ItsGuid = value; } }
    public string Description { get { return ItsAdapterName; } set { ItsAdapterName = value; } }
    public string AdapterName { get { return ItsAdapterName; } }
    public IMacAddress Mac { get { return ItsConnectedMacAddress; } set { ItsConnectedMacAddress = value; } }
  }
}
