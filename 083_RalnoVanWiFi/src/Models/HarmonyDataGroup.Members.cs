using System.Collections.Generic;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class HarmonyDataGroup
  {
    public HarmonyDataGroup(List<IAccessPoint> harmonyAps, INetworkDataGroup strongestDataGroup)
    {
      ItsHarmonyAps = harmonyAps;
      ItsCount = harmonyAps.Count;
      ItsStrongestDataGroup = strongestDataGroup;
    }
  }
}
