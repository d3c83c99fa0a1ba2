/*
 * A network data group whose channel sort score is a get-only auto-property, fixed once
 * construction finishes; all other group data comes from AbstractNetworkDataGroup.
 */
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using Color = RalnoVan.Infrastructure.Drawing.Color;

namespace RalnoVan.WiFi.Models
{
  public partial class RadioGroup : AbstractNetworkDataGroup
  {
    public override double ItsChannelSortScore { get; }
  }
}
