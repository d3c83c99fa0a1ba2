using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.Cloud.Interfaces;
using RalnoVan.Local.Cloud.Models;
using RalnoVan.Provisioning.Models;
using RalnoVan.Services;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RestSharp;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The site/room snapshot job behind the main form's snapshot panel: the site's SSID picks its
	/// radios, a snapshot of a room made on this machine is taken and sent, and the server's answer
	/// numbers the new room. The team's snapshot entitlement sets the limits; none grants nothing.
	/// </summary>
	public class RoomSnapshotTests
	{
		[Fact]
		public async Task ASnapshotOfANewRoomIsSentWithTheSiteRadiosAndTheRoomGetsTheServerId()
		{
			var office = Radio("00:11:22:33:44:01", "Office", 6);
			var cafe = Radio("00:11:22:33:44:02", "Cafe", 11);
			var provider = new Networks(office, cafe);
			var events = new EventAggregator();
			var topology = new SiteTopologyService(events, provider);
			var rooms = new RoomSnapshotService(topology, provider);
			var requester = new Requester();
			var user = new User { ItsSelectedTeam = Team(new SnapshotEntitlement { ItsMaxRoom = 5, ItsMaxSite = 2 }) };
			var session = new SnapshotSessionService(events, requester, user, rooms, provider);
			try
			{
				var kitchen = new Room(-1, "Kitchen") { ItsIsNewRoomFlag = true };
				var site = new SiteInfo { ItsSiteId = -2, ItsSiteName = "HQ", ItsRooms = new List<Room> { kitchen } };
				topology.InitializeFromRampart(new List<string> { "Office" });
				session.InitializeWithSelectedSite(site);

				RoomSnapshot snapshot = rooms.TakeSnapshot(kitchen);
				requester.Answer = snapshot.ItsTimestamp;
				bool sent = await session.SendSnapshots();

				Assert.True(sent);
				Assert.Equal(office.ItsMembers.Count, snapshot.ItsRadioSnapshots[0].ItsBssidSnapshots.Count);
				Assert.Single(snapshot.ItsRadioSnapshots);
				Assert.Single(snapshot.ItsNeighborSnapshots);
				Assert.Equal(77, kitchen.ItsId);
				Assert.Equal(9, site.ItsSiteId);
				Assert.True(site.ItsHasBeenSentFlag);
				Assert.True(snapshot.ItsHasBeenSentFlag);
				Assert.Contains("Kitchen", requester.Sent);
				Assert.Equal(5, session.ItsMaxRoomsPerSite);
				Assert.False(await session.SendSnapshots());
			}
			finally
			{
				session.Dispose();
			}
		}

		/// <summary>
		/// A reply that takes the session but lists no room visits numbers nothing: the snapshot
		/// stays unsent and the new room keeps its local id.
		/// </summary>
		[Fact]
		public async Task AReplyWithoutRoomVisitsLeavesTheSnapshotUnsent()
		{
			var office = Radio("00:11:22:33:44:01", "Office", 6);
			var provider = new Networks(office);
			var events = new EventAggregator();
			var topology = new SiteTopologyService(events, provider);
			var rooms = new RoomSnapshotService(topology, provider);
			var requester = new Requester { WithoutRoomVisits = true };
			var user = new User { ItsSelectedTeam = Team(new SnapshotEntitlement { ItsMaxRoom = 5, ItsMaxSite = 2 }) };
			var session = new SnapshotSessionService(events, requester, user, rooms, provider);
			try
			{
				var kitchen = new Room(-1, "Kitchen") { ItsIsNewRoomFlag = true };
				var site = new SiteInfo { ItsSiteId = -2, ItsSiteName = "HQ", ItsRooms = new List<Room> { kitchen } };
				topology.InitializeFromRampart(new List<string> { "Office" });
				session.InitializeWithSelectedSite(site);

				RoomSnapshot snapshot = rooms.TakeSnapshot(kitchen);
				await session.SendSnapshots();

				Assert.False(snapshot.ItsHasBeenSentFlag);
				Assert.Equal(-1, kitchen.ItsId);
				Assert.Equal(9, site.ItsSiteId);
			}
			finally
			{
				session.Dispose();
			}
		}

		[Fact]
		public void WithoutASnapshotEntitlementNoRoomsAreAllowedAndTheSiteLimitCountsAsReached()
		{
			var provider = new Networks();
			var events = new EventAggregator();
			var rooms = new RoomSnapshotService(new SiteTopologyService(events, provider), provider);
			var guest = new User { ItsSelectedTeam = Team(new SnapshotEntitlement { ItsUnlimited = true }) };
			var session = new SnapshotSessionService(events, new Requester(), new User { ItsSelectedTeam = Team(null) }, rooms, provider);
			try
			{
				Assert.Equal(0, session.ItsMaxRoomsPerSite);
				Assert.False(session.ItsUnlimited);
				Assert.True(session.ItsHasReachedMaxSitesFlag);
				Assert.False(guest.IsLocationServiceEnabled);
			}
			finally
			{
				session.Dispose();
			}
		}

		/// <summary>
		/// A room's card on the snapshot panel shows the two strongest access points of the starred
		/// network from its snapshot; one heard without a reading does not take a slot from them.
		/// </summary>
		[Fact]
		public void ARoomCardShowsTheStrongestMeasuredAccessPointsAheadOfOneWithoutAReading()
		{
			var snapshot = new RoomSnapshot
			{
				ItsRadioSnapshots = new List<RadioSnapshot>
				{
					new RadioSnapshot
					{
						ItsChannel = 6,
						ItsBssidSnapshots = new List<BssidSnapshot>
						{
							new BssidSnapshot { ItsDisplaySsid = "Office", ItsName = "Lobby AP" },
							new BssidSnapshot { ItsDisplaySsid = "Office", ItsName = "Desk AP", ItsRssi = -70 },
							new BssidSnapshot { ItsDisplaySsid = "Office", ItsName = "Hall AP", ItsRssi = -50 },
						}
					}
				},
				ItsChannelWiFiUtilizations = new List<ChannelUtilizationSnapshot>()
			};
			var hall = new Room(3, "Hall") { ItsRoomSnapshot = snapshot };

			var card = new RalnoVan.ViewModel.RoomViewModel(hall, "Office");

			Assert.Equal(new[] { "Hall AP", "Desk AP" }, card.ItsStrongestTwoGHzRadioAccessPoints.ConvertAll(ap => ap.ItsName));
		}

		private static Team Team(SnapshotEntitlement entitlement)
		{
			return new Team { ItsOrganizationId = 3, ItsSubscription = new Subscription { ItsEntitlements = new Entitlements { ItsSnapShotEntitlement = entitlement } } };
		}

		private static RadioGroup Radio(string bssid, string ssid, uint channel)
		{
			var raw = new RawNetworkData(0, (int)channel, false) { ItsBssid = new MacAddress(bssid), ItsSsid = ssid, ItsRssi = -60 };
			raw.ItsPhyTypeSettings.ItsPrimaryChannel = channel;
			raw.ItsPhyTypeSettings.ChannelBand = ChannelBand.TwoGhz;
			raw.ItsPhyTypeSettings.SetSupportedPhyTypes(new[] { WlanPhyType.Ht });
			var ap = new AccessPoint(raw);
			return new RadioGroup(ap.ItsBssid, new[] { ap });
		}

		/// <summary>The radio groups a scan handed in (only what the snapshot services read).</summary>
		private sealed class Networks : INetworkDataProvider
		{
			private readonly List<INetworkDataGroup> _radios;
			public Networks(params RadioGroup[] radios) { _radios = new List<INetworkDataGroup>(radios); }
			public List<INetworkDataGroup> GetAllRadioGroups() => _radios;
			public List<INetworkDataGroup> GetAllEssidGroups() => new List<INetworkDataGroup>();
			public INetworkDataGroup ItsSelectedGroup => null;
			public SelectedNetworkDataGroupViewModel ItsSelectedGroupViewModel => null;
			public GroupType ItsSelectedGroupType { get; set; }
			public IAccessPoint ItsSelectedGroupMember => null;
			public void SetSelectedGroup(INetworkDataGroup dataGroup) { }
			public void SetSelectedGroupMember(IAccessPoint accessPoint) { }
			public bool SelectedGroupMemberIsConnected() => false;
			public INetworkDataGroup GetGroupForSelectedAccessPoint() => null;
		}

		/// <summary>Keeps what is sent and answers as the site server does (201, the room visit); sends nothing.</summary>
		private sealed class Requester : IWebRequester
		{
			public long Answer;
			public bool WithoutRoomVisits;
			public string Sent;

			public Task<RestResponse> SendSiteInfoRequestAsync(string authToken, uint? teamId, string bssids, CancellationToken cancellationToken)
			{
				return Task.FromResult(new RestResponse(new RestRequest()) { StatusCode = HttpStatusCode.Unauthorized });
			}

			public Task<RestResponse> SendSessionAsync(string authToken, uint? teamId, string jsonPayload, CancellationToken cancellationToken)
			{
				Sent = jsonPayload;
				var body = new SendSiteSnapshotResponse
				{
					ItsData = new SiteResponse { ItsSiteId = 9, ItsSiteVisitId = 4, ItsRoomVisitResponses = WithoutRoomVisits ? null : new List<RoomVisitResponse> { new RoomVisitResponse { ItsId = 5, ItsTimestamp = Answer, ItsRoomId = 77 } } }
				};
				return Task.FromResult(new RestResponse(new RestRequest()) { StatusCode = HttpStatusCode.Created, Content = JsonConvert.SerializeObject(body) });
			}
		}
	}
}
