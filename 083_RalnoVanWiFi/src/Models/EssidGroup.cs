using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using Color = RalnoVan.Infrastructure.Drawing.Color;

namespace RalnoVan.WiFi.Models
{
  /// <summary>
  /// Groups access points that share a network name.
  /// </summary>
  public partial class EssidGroup : AbstractNetworkDataGroup
  {
    public string ItsEssid { get; private set; }

    private double _itsChannelSortScore;
    public override double ItsChannelSortScore { get { return _itsChannelSortScore; } }
    /// <summary>
    /// Ranks access points by a distance built from channel number and BSSID.
    /// </summary>
    internal class AccessPointDistance : IComparable<AccessPointDistance>
    {
      private IAccessPoint apData;

      public uint ItsDistance { get; private set; }

      private uint selfBssidLength;
      private uint otherBssidLength;

      public int CompareTo(AccessPointDistance other)
      {
        uint oChannel = other.apData.ItsChannelNumber;
        // Reads the first four BSSID bytes as one number, so the BSSID must hold at least four
        // bytes.
        selfBssidLength = BitConverter.ToUInt32(apData.ItsBssid.ItsBytes, 0);
        otherBssidLength = BitConverter.ToUInt32(other.apData.ItsBssid.ItsBytes, 0);
        // Squares the channel difference and the BSSID offset (shifted by the other channel minus
        // one), then takes the root. All the math is in uint.
        ItsDistance = (uint)Math.Sqrt(((apData.ItsChannelNumber - oChannel) * (apData.ItsChannelNumber - oChannel)) + ((selfBssidLength - (otherBssidLength + (oChannel - 1))) * (selfBssidLength - (otherBssidLength + (oChannel - 1)))));
        // Returns the distance itself rather than -1/0/1, and CompareTo also overwrites
        // ItsDistance.
        return (int)(ItsDistance);
      }
    }
  }
}
