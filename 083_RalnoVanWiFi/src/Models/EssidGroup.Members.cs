using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Models
{
  public partial class EssidGroup
  {
    public EssidGroup(string essid, IEnumerable<IAccessPoint> members) : base(essid, members)
    {
      ItsEssid = essid;
      _itsChannelSortScore = ItsChannelList.Count > 0 ? ItsChannelList.Min : 0;
    }

    public override void SetHarmonyInfo(IList<INetworkDataGroup> data)
    {
      SetHarmonyInfoFromChannels(data);
    }

    protected override void SetMembersString()
    {
      ItsMembersSsids = ItsIdentifier;
    }

    /// <summary>
    /// A hidden network (no SSID) is shown by its first BSSID in angle brackets.
    /// </summary>
    protected override string ConvertIdentifierToMaskedIdentifier()
    {
      if (!string.IsNullOrEmpty(ItsIdentifier))
      {
        return ItsIdentifier;
      }
      IAccessPoint first = ItsMembers.FirstOrDefault();
      return first == null ? string.Empty : "<" + first.ItsBssid.ItsStringValue + ">";
    }
  }
}
