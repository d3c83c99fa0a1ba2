using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Interfaces
{
	public interface IChannelsFormatter
	{
		/// <summary>
		/// Turns phy settings into a channel label for display.
		/// </summary>
		string FormatChannels(PhyTypeSettings phyTypeSettings);
	}
}
