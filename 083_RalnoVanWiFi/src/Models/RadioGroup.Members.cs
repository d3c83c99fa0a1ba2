using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class RadioGroup
  {
    /// <summary>
    /// The group is named by the radio form of its members' BSSID.
    /// </summary>
    public RadioGroup(IMacAddress radio, IEnumerable<IAccessPoint> members) : base(radio.ItsRadioStringValue, members)
    {
      ItsChannelSortScore = ItsChannelList.Count > 0 ? ItsChannelList.Min : 0;
    }

    /// <summary>
    /// The members of this radio.
    /// </summary>
    public IEnumerable<IAccessPoint> AccessPoints { get { return ItsMembers; } }

    /// <summary>
    /// The channel the radio's members are heard on (the lowest of them; 0 with no members).
    /// </summary>
    public uint ItsPrimaryChannel { get { return ItsChannelList.Count > 0 ? ItsChannelList.Min : 0; } }

    public override void SetHarmonyInfo(IList<INetworkDataGroup> data)
    {
      SetHarmonyInfoFromChannels(data);
    }

    /// <summary>
    /// The SSIDs the radio serves, joined by ", ".
    /// </summary>
    protected override void SetMembersString()
    {
      ItsMembersSsids = string.Join(", ", ItsMembers.Select(m => m.ItsSsid).Distinct());
    }

    protected override string ConvertIdentifierToMaskedIdentifier()
    {
      return ItsIdentifier;
    }
  }
}
