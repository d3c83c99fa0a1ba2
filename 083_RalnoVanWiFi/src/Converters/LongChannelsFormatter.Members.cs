using System.Globalization;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Converters
{
	public partial class LongChannelsFormatter
	{
		/// <summary>
		/// The primary channel and, when the phy reports one, its bonded secondary: "36 + 40".
		/// </summary>
		public string FormatChannels(PhyTypeSettings phyTypeSettings)
		{
			string primary = ChannelToString(phyTypeSettings.ItsPrimaryChannel);
			return phyTypeSettings.ItsSecondaryChannelValid
				? primary + " + " + ChannelToString(phyTypeSettings.ItsSecondaryChannel)
				: primary;
		}

		public string ChannelToString(uint channel)
		{
			return channel.ToString(CultureInfo.InvariantCulture);
		}
	}
}
