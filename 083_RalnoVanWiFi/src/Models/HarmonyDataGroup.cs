/*
 * Holds a harmony group: its strongest network data group, a count and its access points; only the
 * access point list has a public setter.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class HarmonyDataGroup
  {
    public INetworkDataGroup ItsStrongestDataGroup { get; private set; }
    public int ItsCount { get; private set; }
    public List<IAccessPoint> ItsHarmonyAps { get; set; }
  }
}
