/*
 * Groups access points under one ESSID and exposes a stored channel sort score. A nested class
 * orders access points by channel and then by a value read from the first four BSSID bytes, and
 * records a distance between the two as a side effect.
 */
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
  public partial class EssidGroup : AbstractNetworkDataGroup
  {
    public string ItsEssid { get; private set; }

    private double _itsChannelSortScore;
    public override double ItsChannelSortScore { get { return _itsChannelSortScore; } }
    internal class AccessPointDistance : IComparable<AccessPointDistance>
    {
      private IAccessPoint apData;

      public uint ItsDistance { get; private set; }

      /// <summary>
      /// Both fields are rewritten on every CompareTo call, so they only hold values from the
      /// latest comparison.
      /// </summary>
      private uint selfBssidLength;
      private uint otherBssidLength;

      public int CompareTo(AccessPointDistance other)
      {
        uint oChannel = other.apData.ItsChannelNumber;
        // BitConverter reads the first four BSSID bytes in the machine's byte order, and throws if
        // ItsBytes has fewer than four bytes.
        selfBssidLength = BitConverter.ToUInt32(apData.ItsBssid.ItsBytes, 0);
        otherBssidLength = BitConverter.ToUInt32(other.apData.ItsBssid.ItsBytes, 0);
        // Squares the channel difference and the BSSID offset (shifted by the other channel minus
        // one), then takes the root. The math is done in double.
        double channelDelta = (double)apData.ItsChannelNumber - oChannel;
        // Example: self on channel 6, other on channel 1, equal BSSID values: channel delta 5,
        // BSSID delta 0 - (0 + 0) = 0, distance 5.
        double bssidDelta = (double)selfBssidLength - ((double)otherBssidLength + ((double)oChannel - 1));
        // Capping at uint.MaxValue keeps the cast from overflowing.
        ItsDistance = (uint)Math.Min(Math.Sqrt((channelDelta * channelDelta) + (bssidDelta * bssidDelta)), uint.MaxValue);
        // Returns the ordering by channel, then by BSSID; CompareTo also overwrites
        // ItsDistance.
        int channelOrder = apData.ItsChannelNumber.CompareTo(oChannel);
        return channelOrder != 0 ? channelOrder : selfBssidLength.CompareTo(otherBssidLength);
      }
    }
  }
}
