/*
 * Scores an access point's link as ChannelScoreInfo, with an overload that also takes a channel
 * number.
 */
using RalnoVan.WiFi.Services;

namespace RalnoVan.WiFi.Interfaces
{
	public interface ILinkScoreCalculator
	{
		ChannelScoreInfo CalculateLinkScoreForAccessPoint(IAccessPoint accessPoint);
		ChannelScoreInfo CalculateLinkScoreForAccessPoint(IAccessPoint accessPoint, uint channelNumber);
	}
}
