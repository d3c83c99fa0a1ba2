using System.Collections.Generic;
using System.Linq;
using RalnoVan.Cloud;
using RalnoVan.Cloud.Models;
using RalnoVan.Cloud.Windows.ViewModels;
using RalnoVan.Inssider.Cloud.Models;
using RalnoVan.Provisioning.Models;
using Xunit;
using Room = RalnoVan.Cloud.Models.Room;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// InssiderPro's site and room snapshot screen (033): a room's card shows, per band, the two
	/// strongest access points of the starred networks from its last snapshot; snapshots are only
	/// for a signed-in user whose team holds a snapshot entitlement.
	/// </summary>
	public class SnapshotScreenTests
	{
		[Fact]
		public void ARoomShowsTheTwoStrongestStarredAccessPointsOfEachBandFromItsSnapshot()
		{
			var snapshot = new RoomSnapshot
			{
				ItsRadioSnapshots = new List<RadioSnapshot>
				{
					Radio(1, null, Bssid("Office", -60), Bssid("Office", -40), Bssid("Cafe", -30), Bssid("Office", -75)),
					Radio(36, null, Bssid("Office", -55)),
					Radio(5, true, Bssid("Office", -65)),
				},
				ItsChannelWiFiUtilizations = new List<ChannelUtilizationSnapshot> { new ChannelUtilizationSnapshot { ItsChannel = 1, ItsUtilization = 42 } }
			};
			var lab = new Room(1, "Lab") { ItsRoomSnapshot = snapshot };

			var card = new RoomViewModel(lab, new List<string> { "Office" });

			Assert.Equal(new int?[] { -40, -60 }, card.ItsStrongestTwoGHzRadioAccessPoints.Select(ap => ap.ItsRssi));
			Assert.All(card.ItsStrongestTwoGHzRadioAccessPoints, ap => Assert.Equal(42, ap.ItsChannelUtilization));
			Assert.Equal(36u, Assert.Single(card.ItsStrongestFiveGHzRadioAccessPoints).ItsChannel);
			Assert.Equal(-65, Assert.Single(card.ItsStrongestSixGHzRadioAccessPoints).ItsRssi);
			Assert.True(card.ItsHasSixGhzRadioSnapshots);
		}

		[Fact]
		public void AnAccessPointWithoutAReadingLeavesTheTopSlotsToTheMeasuredOnes()
		{
			var snapshot = new RoomSnapshot
			{
				ItsRadioSnapshots = new List<RadioSnapshot>
				{
					Radio(6, null, new BssidSnapshot { ItsDisplaySsid = "Office" }, Bssid("Office", -70), Bssid("Office", -50)),
				},
				ItsChannelWiFiUtilizations = new List<ChannelUtilizationSnapshot>()
			};
			var hall = new Room(2, "Hall") { ItsRoomSnapshot = snapshot };

			var card = new RoomViewModel(hall, new List<string> { "Office" });

			Assert.Equal(new int?[] { -50, -70 }, card.ItsStrongestTwoGHzRadioAccessPoints.Select(ap => ap.ItsRssi));
		}

		[Fact]
		public void NoSnapshotsAreTakenWithoutASignedInUserWhoseTeamHoldsASnapshotEntitlement()
		{
			try
			{
				SnapshotHelper.ItsUser = null;
				Assert.False(SnapshotHelper.CanTakeSnapshot());

				SnapshotHelper.ItsUser = new User { ItsSelectedTeam = new Team { ItsSubscription = new Subscription { ItsEntitlements = new Entitlements { ItsSnapShotEntitlement = new SnapshotEntitlement() } } } };
				Assert.False(SnapshotHelper.CanTakeSnapshot());
			}
			finally
			{
				SnapshotHelper.ItsUser = null;
			}
		}

		private static RadioSnapshot Radio(uint channel, bool? sixGhz, params BssidSnapshot[] bssids)
		{
			return new RadioSnapshot { ItsChannel = channel, Is6Ghz = sixGhz, ItsBssidSnapshots = bssids.ToList() };
		}

		private static BssidSnapshot Bssid(string ssid, int rssi)
		{
			return new BssidSnapshot { ItsDisplaySsid = ssid, ItsRssi = rssi };
		}
	}
}
