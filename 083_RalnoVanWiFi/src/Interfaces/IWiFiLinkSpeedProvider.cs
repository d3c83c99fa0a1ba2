/*
 * Reports whether link speed can be returned, and gives the speed in Mbps or as text.
 */
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Interfaces
{
	public interface IWiFiLinkSpeedProvider
	{
		WiFiConnectionStatus CanReturnLinkSpeed();
		double GetLinkSpeedMbps();
		string GetLinkSpeedString();
	}
}
