using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Interfaces
{
	public interface IChannelsFormatter
	{
		/// <summary>
		/// Turns phy settings into a channel label for display.
		/// </summary>
		string FormatChannels(PhyTypeSettings phyTypeSettings);

		/// <summary>
		/// Turns one channel number into its label for display.
		/// </summary>
		string ChannelToString(uint channel);
	}
}
