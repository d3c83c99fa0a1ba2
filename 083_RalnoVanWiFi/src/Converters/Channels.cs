using System.Globalization;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Converters
{
	/// <summary>
	/// Hands out the default channel formatter, which ChannelStringConverter uses when it is given none.
	/// </summary>
	public static class Channels
	{
		public static IChannelsFormatter ChannelFormatter()
		{
			return new NumberChannelsFormatter();
		}

		/// <summary>
		/// Labels a channel by its number alone, as Channel.ItsChannelString does.
		/// </summary>
		private class NumberChannelsFormatter : IChannelsFormatter
		{
			public string FormatChannels(PhyTypeSettings phyTypeSettings)
			{
				return ChannelToString(phyTypeSettings.ItsPrimaryChannel);
			}

			public string ChannelToString(uint channel)
			{
				return channel.ToString(CultureInfo.InvariantCulture);
			}
		}
	}
}
