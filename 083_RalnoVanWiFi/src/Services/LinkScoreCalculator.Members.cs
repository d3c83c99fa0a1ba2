using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Services
{
	public partial class LinkScoreCalculator
	{
		[ImportingConstructor]
		public LinkScoreCalculator(IAccessPointStore accessPointStore)
		{
			ItsAccessPointStore = accessPointStore;
		}

		public ChannelScoreInfo CalculateLinkScoreForAccessPoint(IAccessPoint accessPoint)
		{
			return CalculateLinkScoreForAccessPoint(accessPoint, accessPoint.ItsChannelNumber);
		}

		/// <summary>
		/// Counts the other radios' access points on the channel and on the channels overlapping
		/// it; the Wi-Fi score is 100 on a channel no other radio uses and 100 / (1 + count)
		/// otherwise. There is no RF score here, so the combined score is the Wi-Fi score.
		/// </summary>
		public ChannelScoreInfo CalculateLinkScoreForAccessPoint(IAccessPoint accessPoint, uint channelNumber)
		{
			int coChannelCount = ItsAccessPointStore.GetCoChannelNetworkDataListForChannel(channelNumber).Count(other => !accessPoint.IsSameRadio(other));
			int overlappingCount = ItsAccessPointStore.GetOverlappingNetworkDataListForChannel(channelNumber).Count(other => !accessPoint.IsSameRadio(other));
			double wifiScore = 100.0 / (1 + coChannelCount + overlappingCount);
			return new ChannelScoreInfo
			{
				ItsCoChannelCount = coChannelCount,
				ItsOverlappingCount = overlappingCount,
				ItsWifiScore = wifiScore,
				ItsCombinedScore = wifiScore
			};
		}
	}
}
