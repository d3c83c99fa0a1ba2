/*
 * Checks whether a channel, or a bare channel number, belongs to a band by looking it up in that
 * band's channel list from WiFiChannelSingleton. A null channel or a null number gives false.
 */
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Services;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Tonic.Common.Helpers
{
  public static class NetworkChannelExtensions
  {
    public static bool IsInBand(this ChannelDetails channel, ChannelBand band)
    {
      if (channel == null)
        return false;

      return IsChannelInBand(channel.ItsChannelNumber, band);
    }

    public static bool IsChannelInBand(uint? channelNumber, ChannelBand band)
    {
      if (channelNumber == null)
        return false;

      List<Channel> channels = WiFiChannelSingleton.GetChannelsByBand(band, false);

      // The match is made on the channel number alone.
      return channels.Select((Channel arg) => arg.ItsChannelNumber).Contains(channelNumber.Value);
    }
  }
}
