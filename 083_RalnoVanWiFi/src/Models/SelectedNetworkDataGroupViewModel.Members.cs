using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  /// <summary>
  /// Stands for the selected group wherever a group is expected: every group member passes
  /// through to the underlying group.
  /// </summary>
  public partial class SelectedNetworkDataGroupViewModel : INetworkDataGroup
  {
    public SelectedNetworkDataGroupViewModel(INetworkDataGroup group)
    {
      ItsUnderlyingNetworkDataGroup = group;
    }

    public INetworkDataGroup ItsCurrentGroup { get { return ItsUnderlyingNetworkDataGroup; } }

    public SortedSet<UInt32> ItsChannelList { get { return ItsUnderlyingNetworkDataGroup.ItsChannelList; } }
    public String ItsChannelString { get { return ItsUnderlyingNetworkDataGroup.ItsChannelString; } }
    public String ItsVendorString { get { return ItsUnderlyingNetworkDataGroup.ItsVendorString; } }
    public Double ItsChannelSortScore { get { return ItsUnderlyingNetworkDataGroup.ItsChannelSortScore; } }
    public Double ItsMaxDataRate { get { return ItsUnderlyingNetworkDataGroup.ItsMaxDataRate; } }
    public Double ItsMinDataRate { get { return ItsUnderlyingNetworkDataGroup.ItsMinDataRate; } }
    public String ItsIdentifier { get { return ItsUnderlyingNetworkDataGroup.ItsIdentifier; } }
    public Int32 ItsNumberOfMembers { get { return ItsUnderlyingNetworkDataGroup.ItsNumberOfMembers; } }
    public Boolean ItsProtectionEnabledFlag { get { return ItsUnderlyingNetworkDataGroup.ItsProtectionEnabledFlag; } }
    public Boolean ItsBroadcastBufferedFramesFlag { get { return ItsUnderlyingNetworkDataGroup.ItsBroadcastBufferedFramesFlag; } }
    public Boolean ItsDataBufferedFramesFlag { get { return ItsUnderlyingNetworkDataGroup.ItsDataBufferedFramesFlag; } }
    public SortedSet<String> ItsSecurityList { get { return ItsUnderlyingNetworkDataGroup.ItsSecurityList; } }
    public Single ItsSignal { get { return ItsUnderlyingNetworkDataGroup.ItsSignal; } }
    public Color ItsColor { get { return ItsUnderlyingNetworkDataGroup.ItsColor; } set { ItsUnderlyingNetworkDataGroup.ItsColor = value; } }
    public BlockingCollection<IAccessPoint> ItsMembers { get { return ItsUnderlyingNetworkDataGroup.ItsMembers; } }
    public List<String> ItsPhyTypes { get { return ItsUnderlyingNetworkDataGroup.ItsPhyTypes; } }
    public String ItsPhyTypesString { get { return ItsUnderlyingNetworkDataGroup.ItsPhyTypesString; } }
    public String ItsMembersSsids { get { return ItsUnderlyingNetworkDataGroup.ItsMembersSsids; } }
    public Boolean ItsMemberConnectedFlag { get { return ItsUnderlyingNetworkDataGroup.ItsMemberConnectedFlag; } }
    public Int32? ItsClientCount { get { return ItsUnderlyingNetworkDataGroup.ItsClientCount; } }
    public HarmonyDataGroup ItsOverlappingHarmonyDataGroup { get { return ItsUnderlyingNetworkDataGroup.ItsOverlappingHarmonyDataGroup; } set { ItsUnderlyingNetworkDataGroup.ItsOverlappingHarmonyDataGroup = value; } }
    public HarmonyDataGroup ItsCoChannelHarmonyDataGroup { get { return ItsUnderlyingNetworkDataGroup.ItsCoChannelHarmonyDataGroup; } set { ItsUnderlyingNetworkDataGroup.ItsCoChannelHarmonyDataGroup = value; } }
    public String ItsMaskedIdentifier { get { return ItsUnderlyingNetworkDataGroup.ItsMaskedIdentifier; } }

    public void SetHarmonyInfo(IList<INetworkDataGroup> data)
    {
      ItsUnderlyingNetworkDataGroup.SetHarmonyInfo(data);
    }
  }

  /// <summary>
  /// The selection when an ESSID group is selected.
  /// </summary>
  public class SelectedEssidGroupViewModel : SelectedNetworkDataGroupViewModel
  {
    public SelectedEssidGroupViewModel(EssidGroup group) : base(group)
    {
    }
  }

  /// <summary>
  /// The selection when a radio group is selected.
  /// </summary>
  public class SelectedRadioGroupViewModel : SelectedNetworkDataGroupViewModel
  {
    public SelectedRadioGroupViewModel(RadioGroup group) : base(group)
    {
    }
  }
}
