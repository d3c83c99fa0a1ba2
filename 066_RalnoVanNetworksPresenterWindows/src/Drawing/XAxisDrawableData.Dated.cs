using System;
using System.Collections.Generic;
using RalnoVan.Inssider.Drawing;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
  public partial class XAxisDrawableData
  {
    /// <summary>
    /// The waterfall's X axis: the band's channels, none marked as captured (the time it is drawn
    /// at changes nothing on it).
    /// </summary>
    public XAxisDrawableData(NetworkDrawingSizeInitializer ndsi, ChannelBand channelBand, float scalingFactor, List<Channel> channelList,
                        DateTime drawTime)
      : this(ndsi, channelBand, scalingFactor, channelList, (List<Channel>)null)
    {
    }
  }
}
