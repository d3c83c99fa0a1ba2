/*
 * Base for groups of access points. It holds the shared channel, rate, security, signal, harmony
 * and membership data, and leaves four things to each subclass: the channel sort score, harmony
 * setup, member string and masked identifier. Members sit in a BlockingCollection of IAccessPoint,
 * and the vendor text is taken from the first member.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;

using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Interfaces;
using Color = RalnoVan.Infrastructure.Drawing.Color;

namespace RalnoVan.WiFi.Models
{
  public abstract partial class AbstractNetworkDataGroup : NotificationObject, INetworkDataGroup
  {
    public SortedSet<UInt32> ItsChannelList { get; protected set; }
    public string ItsChannelString { get; protected set; }
    public abstract double ItsChannelSortScore { get; }
    public abstract void SetHarmonyInfo(IList<INetworkDataGroup> data);
    public double ItsMaxDataRate { get; protected set; }
    public double ItsMinDataRate { get; protected set; }
    public bool ItsMemberConnectedFlag { get; protected set; }
    public string ItsIdentifier { get; protected set; }
    protected abstract void SetMembersString();
    protected abstract string ConvertIdentifierToMaskedIdentifier();
    public string ItsMaskedIdentifier { get; protected set; }
    public int ItsNumberOfMembers { get; protected set; }
    /// <summary>
    /// These three flags have private setters, so unlike most group fields a subclass cannot assign
    /// them.
    /// </summary>
    public bool ItsProtectionEnabledFlag { get; private set; }
    public bool ItsBroadcastBufferedFramesFlag { get; private set; }
    public bool ItsDataBufferedFramesFlag { get; private set; }
    public SortedSet<String> ItsSecurityList { get; protected set; }
    public float ItsSignal { get; protected set; }
    public Color ItsColor { get; set; }
    public BlockingCollection<IAccessPoint> ItsMembers { get; protected set; }
    public List<string> ItsPhyTypes { get; protected set; }
    /// <summary>
    /// Joins the phy types with a comma and a space, so 'a' and 'n' give 'a, n'; ItsPhyTypes must
    /// be set first, because string.Join throws on a null list.
    /// </summary>
    public string ItsPhyTypesString { get { return string.Join(", ", ItsPhyTypes); } }
    public string ItsMembersSsids { get; protected set; }
    public HarmonyDataGroup ItsOverlappingHarmonyDataGroup { get; set; }
    public HarmonyDataGroup ItsCoChannelHarmonyDataGroup { get; set; }
    public string ItsAlias { get; set; }
    /// <summary>
    /// Only the first member's vendor is read; First() throws InvalidOperationException when the
    /// group has no members.
    /// </summary>
    public string ItsVendorString { get { return ItsMembers.First().ItsVendorName; } }
  }
}
