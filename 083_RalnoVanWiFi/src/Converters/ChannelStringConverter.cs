/*
 * Formats an access point's beacon channel, using the default channel formatter when none is
 * passed.
 */
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Converters;

public static class ChannelStringConverter
{
	public static string GetChannelString(IAccessPoint ap, IChannelsFormatter formatter = null)
	{
		formatter = formatter ?? Channels.ChannelFormatter();
		return formatter.ChannelToString(ap.BeaconChannel);
    }
}
