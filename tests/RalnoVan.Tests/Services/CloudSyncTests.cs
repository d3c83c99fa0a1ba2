using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;
using RalnoVan.Cloud.Properties;
using CloudSettings = RalnoVan.Cloud.Properties.Settings;
using RalnoVan.Cloud.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.Provisioning.Models;
using RalnoVan.UnilyticsLogger.Services;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Services;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFiAnalytics.Services;
using RalnoVan.Inssider.Cloud.Models;
using Newtonsoft.Json.Linq;
using Xunit;
using Room = RalnoVan.Cloud.Models.Room;
using Session = RalnoVan.Cloud.Models.Session;
using SiteInfo = RalnoVan.Cloud.Models.SiteInfo;
using SendSiteSnapshotResponse = RalnoVan.Cloud.Models.SendSiteSnapshotResponse;
using SiteInfoResponse = RalnoVan.Cloud.Models.SiteInfoResponse;
using Newtonsoft.Json;

namespace RalnoVan.Tests.Services
{
	/// <summary>
	/// The cloud services as MEF composes them (their exports, importing constructors and the
	/// addresses exported from the cloud settings) against the local cloud stand-in.
	/// </summary>
	public class CloudSyncTests : IDisposable
	{
		private const uint Team = 7;
		private readonly CloudServer.CloudServer _server = new CloudServer.CloudServer();
		private readonly string _cacheFolder = Path.Combine(Path.GetTempPath(), "cloud-cache-" + Guid.NewGuid().ToString("N"));
		private readonly SettingsStore _settings = new SettingsStore();
		private readonly CompositionContainer _container;

		public CloudSyncTests()
		{
			CloudSettings.Default.siteDataUrl = _server.SiteDataUrl;
			CloudSettings.Default.apAliasUrl = _server.ApAliasUrl;
			var catalog = new TypeCatalog(typeof(WebRequester), typeof(RalnoVanWiFiInfoService), typeof(SessionCacheService), typeof(CloudUrlExports));
			_container = new CompositionContainer(catalog);
			_container.ComposeExportedValue<IProxyConfigurationService>(new NoProxy());
			_container.ComposeExportedValue<IAppSettingsAccessor>(_settings);
		}

		public void Dispose()
		{
			_container.Dispose();
			_server.Dispose();
			if (Directory.Exists(_cacheFolder))
				Directory.Delete(_cacheFolder, true);
		}

		private ISessionCacheService CacheWithOneVisit(string siteName, string roomName, long timestamp)
		{
			var cache = _container.GetExportedValue<ISessionCacheService>();
			cache.InitializeWithCacheFolderPath(_cacheFolder);
			var session = new Session(Team) { ItsSiteName = siteName };
			session.ItsNewRooms.Add(new Room(-1, roomName));
			session.ItsRoomSnapshots.Add(new RoomSnapshot { ItsRoomId = -1, ItsTimestamp = timestamp });
			cache.CacheSession(session);
			return cache;
		}

		private string[] CachedSessions() => Directory.GetFiles(_cacheFolder, "*.sesh");

		[Fact]
		public void SitesRoomsSnapshotsAndAliasesSyncWithTheCloud()
		{
			// Snapshots of a visit: the cached session goes up, the cloud makes its site and room.
			var cache = CacheWithOneVisit("Office", "Lab", 1000);
			Assert.True(cache.SendCachedEventsFromPreviousSessionsAsync("token", CancellationToken.None).Result);
			Assert.Empty(CachedSessions());
			var upload = _server.Received.Single(r => r.Method == "POST");
			Assert.Equal("Authorization token", upload.Headers["Authorization"]);
			Assert.Equal(1000L, (long)JObject.Parse(upload.Body)["room_snapshots"][0]["timestamp"]);

			// Sites of the team, with their rooms, come back from the lookup.
			var info = _container.GetExportedValue<IRalnoVanWiFiInfoService>();
			var siteAnswer = info.SendSiteInfoRequestAsync("token", Team, "MTIzNA==", CancellationToken.None).Result;
			Assert.True(info.IsSuccess(siteAnswer.StatusCode));
			var sites = JObject.Parse(siteAnswer.GetResponseString())["data"]["sites"].ToObject<List<SiteInfo>>();
			var office = Assert.Single(sites);
			Assert.Equal("Office", office.name);
			Assert.True(office.id > 0);
			Assert.Equal("Lab", Assert.Single(office.ItsRoomsList).ItsName);

			// Access point aliases: added, read back, renamed.
			var added = info.SendNewAliasesAsync("token", Team, "[{\"mac_address\": 1108152157446, \"ap_alias\": \"Lobby\"}]", CancellationToken.None).Result;
			Assert.Equal(HttpStatusCode.Created, added.StatusCode);
			long aliasId = (long)JObject.Parse(added.Content)["data"][0]["id"];
			Assert.True(info.SendUpdatedAliasAsync("token", Team, aliasId, "{\"ap_alias\": \"Hall\"}", CancellationToken.None).Result.IsSuccess);
			Assert.Equal("Hall", (string)Assert.Single(_server.Aliases)["ap_alias"]);

			// The RestSharp requester reads the same aliases, sending its token and team as headers.
			var requester = _container.GetExportedValue<IWebRequester>();
			var aliases = requester.SendApAliasRequestAsync("token", Team, CancellationToken.None).Result;
			Assert.Equal(HttpStatusCode.OK, aliases.StatusCode);
			Assert.Equal("Hall", (string)JObject.Parse(aliases.Content)["data"][0]["ap_alias"]);
			var read = _server.Received.Last();
			Assert.Equal("Bearer token", read.Headers["Authorization"]);
			Assert.Equal("7", read.Headers["Team-Id"]);
		}

		[Fact]
		public void ASessionSentAsTheSessionServiceSendsItGivesItsRoomsCloudIdsAndTheSiteIsListed()
		{
			// A site and a room made locally (negative ids), one snapshot, sent as SessionService.SendSession sends it.
			var session = new Session(Team) { ItsSiteName = "Office" };
			session.ItsNewRooms.Add(new Room(-1, "Lab") { ItsIsNewRoomFlag = true });
			session.ItsRoomSnapshots.Add(new RoomSnapshot { ItsRoomId = -1, ItsTimestamp = 1000 });
			var info = _container.GetExportedValue<IRalnoVanWiFiInfoService>();

			var sent = info.SendSessionAsync("token", Team, JsonConvert.SerializeObject(session), CancellationToken.None).Result;

			Assert.Equal(RalnoVan.Cloud.HttpRequestResult.Created, sent.GetHttpRequestResult());
			var answer = JsonConvert.DeserializeObject<SendSiteSnapshotResponse>(sent.GetResponseString()).data;
			Assert.True(answer.site_id > 0);
			var visit = Assert.Single(answer.room_visits);
			Assert.Equal(1000L, visit.timestamp);
			Assert.True(visit.room_id > 0);

			var listed = info.SendSiteInfoRequestAsync("token", Team, "MTIzNA==", CancellationToken.None).Result;
			var sites = JsonConvert.DeserializeObject<SiteInfoResponse>(listed.GetResponseString()).data;
			Assert.Equal(answer.site_id, Assert.Single(sites.sites).id);
			Assert.Equal(visit.room_id, Assert.Single(sites.sites[0].ItsRoomsList).ItsId);
			Assert.Equal(1, sites.max_id);
		}

		[Fact]
		public void ARoomSnapshotOfTheStarredNetworkIsRefusedUploadForAGuestAndCachedForALaterRun()
		{
			// The session service as MEF composes it, with the room snapshot, topology and client services.
			var office = Heard(0x001122334401UL, "Office", 6, -50);
			var cafe = Heard(0x001122334402UL, "Cafe", 11, -70);
			var starred = new EssidDetails("Office");
			starred.AddBssid(office);
			var catalog = SessionCatalog();
			using (var container = new CompositionContainer(catalog))
			{
				container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
				container.ComposeExportedValue<IProxyConfigurationService>(new NoProxy());
				container.ComposeExportedValue<IAppSettingsAccessor>(_settings);
				container.ComposeExportedValue<ISiteTopologyService>(new StarredTopology(starred));
				container.ComposeExportedValue(new User { ItsSelectedTeam = new Team { ItsOrganizationId = Team } });
				var heard = container.GetExportedValue<IWiFiCollections>();
				heard.AddBssid(office);
				heard.AddBssid(cafe);
				var session = container.GetExportedValue<ISessionService>();
				session.Initialize(_cacheFolder, false, 1, 5);
				var site = session.CreateSite("HQ");
				var lab = session.CreateRoom("Lab");
				site.ItsRoomsList.Add(lab);
				session.InitializeWithSelectedSite(site);

				var snapshot = session.TakeSnapshot(lab);

				var radio = Assert.Single(snapshot.ItsRadioSnapshots);
				Assert.Equal(6u, radio.ItsChannel);
				Assert.Equal(office.ItsBssid.ItsUlongValue, Assert.Single(radio.ItsBssidSnapshots).ItsMacAddressUlongValue);
				Assert.Equal(cafe.ItsBssid.ItsUlongValue, Assert.Single(snapshot.ItsNeighborSnapshots).ItsMacAddressUlongValue);
				Assert.True(lab.ItsHasBeenScannedFlag);

				// A guest has no credential: the cloud refuses the upload and the snapshot stays unsent.
				Assert.False(session.SendSnapshots().Result);
				Assert.False(snapshot.ItsHasBeenSentFlag);
				Assert.Empty(_server.Sites);

				// Done with the site: the session is cached for a later run.
				session.FinalizeSession();
				var cached = JObject.Parse(File.ReadAllText(Assert.Single(CachedSessions())));
				Assert.Equal("HQ", (string)cached["site_name"]);
				Assert.Equal("Lab", (string)cached["new_rooms"][0]["room_name"]);
			}
		}

		/// <summary>
		/// InssiderPro's start (ProBootstrapper, through ProCloudSession) starts the cloud session of the signed-in user
		/// over its composed services: the session an earlier run cached goes up on the session's upload timer and the
		/// cloud lists its site; a session is kept for the snapshots taken, within the entitlement's limits.
		/// </summary>
		[Fact]
		public void TheProgramsStartSendsTheSessionAnEarlierRunCached()
		{
			CacheWithOneVisit("Office", "Lab", 1000);
			var catalog = SessionCatalog();
			var entitlement = new SnapshotEntitlement { ItsMaxSite = 2, ItsMaxRoom = 3 };
			var user = new User { ItsToken = "token", ItsSelectedTeam = new Team { ItsOrganizationId = Team, ItsSubscription = new Subscription { ItsEntitlements = new Entitlements { ItsSnapShotEntitlement = entitlement } } } };
			using (var container = new CompositionContainer(catalog))
			{
				container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
				container.ComposeExportedValue<IProxyConfigurationService>(new NoProxy());
				container.ComposeExportedValue<IAppSettingsAccessor>(_settings);
				container.ComposeExportedValue<ISiteTopologyService>(new StarredTopology(new EssidDetails("Office")));
				container.ComposeExportedValue(user);

				var session = RalnoVan.InssiderPro.ProCloudSession.Start(container, user, _cacheFolder);

				for (int waited = 0; waited < 100 && CachedSessions().Length > 0; waited++)
					Thread.Sleep(100);
				Assert.Equal("Office", (string)Assert.Single(_server.Sites)["name"]);
				Assert.Empty(CachedSessions());
				Assert.Equal(3, session.ItsMaxRoomsPerSite);
				Assert.False(session.ItsHasReachedMaxSitesFlag);
			}
		}

		/// <summary>
		/// The session service's upload timer (every 5 s) while the cloud takes longer than that to answer
		/// a snapshot upload: the next tick does not send the same snapshot again beside it.
		/// </summary>
		[Fact]
		public void ASnapshotUploadSlowerThanTheUploadTimerIsNotSentAgainWhileItRuns()
		{
			var office = Heard(0x001122334401UL, "Office", 6, -50);
			var starred = new EssidDetails("Office");
			starred.AddBssid(office);
			var catalog = SessionCatalog();
			using (var slowCloud = new SlowCloud(TimeSpan.FromSeconds(8)))
			{
				CloudSettings.Default.siteDataUrl = slowCloud.Url;
				try
				{
					using (var container = new CompositionContainer(catalog))
					{
						container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
						container.ComposeExportedValue<IProxyConfigurationService>(new NoProxy());
						container.ComposeExportedValue<IAppSettingsAccessor>(_settings);
						container.ComposeExportedValue<ISiteTopologyService>(new StarredTopology(starred));
						container.ComposeExportedValue(new User { ItsToken = "token", ItsSelectedTeam = new Team { ItsOrganizationId = Team } });
						container.GetExportedValue<IWiFiCollections>().AddBssid(office);
						var session = container.GetExportedValue<ISessionService>();
						session.Initialize(_cacheFolder, false, 1, 5);
						var site = session.CreateSite("HQ");
						var lab = session.CreateRoom("Lab");
						site.ItsRoomsList.Add(lab);
						session.InitializeWithSelectedSite(site);
						Assert.NotNull(session.TakeSnapshot(lab));

						// Ticks at 5 s and 10 s; the upload of the first runs until 13 s.
						Thread.Sleep(12000);

						Assert.Equal(1, slowCloud.Uploads);
					}
				}
				finally
				{
					CloudSettings.Default.siteDataUrl = _server.SiteDataUrl;
				}
			}
		}

		/// <summary>
		/// A cloud that answers each snapshot upload (POST) after a delay, each request on its own thread.
		/// </summary>
		private sealed class SlowCloud : IDisposable
		{
			private readonly HttpListener _listener = new HttpListener();
			private readonly TimeSpan _delay;
			private int _uploads;

			public SlowCloud(TimeSpan delay)
			{
				_delay = delay;
				var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				int port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
				Url = "http://127.0.0.1:" + port + "/api/sites";
				_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
				_listener.Start();
				new Thread(Serve) { IsBackground = true }.Start();
			}

			public string Url { get; }
			public int Uploads => Volatile.Read(ref _uploads);

			private void Serve()
			{
				while (_listener.IsListening)
				{
					HttpListenerContext context;
					try { context = _listener.GetContext(); }
					catch (Exception) { return; }
					ThreadPool.QueueUserWorkItem(_ =>
					{
						try
						{
							if (context.Request.HttpMethod == "POST")
							{
								Interlocked.Increment(ref _uploads);
								Thread.Sleep(_delay);
							}
							context.Response.StatusCode = 503;
							context.Response.Close();
						}
						catch (Exception) { }
					});
				}
			}

			public void Dispose()
			{
				_listener.Close();
			}
		}

		/// <summary>The session service with the room snapshot, topology and client services, as MEF composes them.</summary>
		private static TypeCatalog SessionCatalog()
		{
			return new TypeCatalog(typeof(WebRequester), typeof(RalnoVanWiFiInfoService), typeof(SessionCacheService), typeof(CloudUrlExports),
				typeof(SessionService), typeof(RoomSnapshotService), typeof(NetworkTopologyTranslationService), typeof(NetworkChangesService),
				typeof(ClientMetaDataCloudService), typeof(ScanningStateModel), typeof(UnilyticsLoggerService),
				typeof(WiFiCollectionsService), typeof(TrimService), typeof(OuiFileVendorGenerator));
		}

		private static BssidDetails Heard(ulong mac, string ssid, uint channel, int rssi)
		{
			return new BssidDetails(new MacAddress(mac), "Acme") { ItsSsid = ssid, ItsRssi = rssi, ItsChannelInfo = new ChannelInfo { PrimaryChannel = channel } };
		}

		[Fact]
		public void ACachedSessionRefusedForWantOfSignInIsDropped()
		{
			var cache = CacheWithOneVisit("Office", "Lab", 1000);

			Assert.True(cache.SendCachedEventsFromPreviousSessionsAsync(null, CancellationToken.None).Result);

			Assert.Empty(CachedSessions());
			Assert.Empty(_server.Sites);
		}

		[Fact]
		public void ACachedSessionIsKeptAndTheUserToldWhenTheCloudIsOutOfReach()
		{
			var cache = CacheWithOneVisit("Office", "Lab", 1000);
			_server.Dispose();

			Assert.False(cache.SendCachedEventsFromPreviousSessionsAsync("token", CancellationToken.None).Result);

			Assert.Single(CachedSessions());
			Assert.Equal(true, _settings.Values["itsCacheSendCanceled"]);
		}

		[Fact]
		public void AnUploadRunWaitsWhileAnEarlierRunsUnsentSessionIsStillInItsWindow()
		{
			var cache = CacheWithOneVisit("Office", "Lab", 1000);
			_server.Dispose();
			Assert.False(cache.SendCachedEventsFromPreviousSessionsAsync("token", CancellationToken.None).Result);
			_settings.Values.Clear();

			using (var wait = new CancellationTokenSource(TimeSpan.FromSeconds(2)))
				Assert.False(cache.SendCachedEventsFromPreviousSessionsAsync("token", wait.Token).Result);

			Assert.Empty(_settings.Values);
		}

		[Theory]
		[InlineData("{\"site_name\": \"Off")]
		[InlineData("null")]
		public void AnUnreadableCachedSessionIsKeptAndTheRestOfTheRunGoesOn(string content)
		{
			var cache = CacheWithOneVisit("Office", "Lab", 1000);
			File.WriteAllText(Path.Combine(_cacheFolder, "1.sesh"), content);

			Assert.True(cache.SendCachedEventsFromPreviousSessionsAsync(null, CancellationToken.None).Result);

			Assert.Equal("1.sesh", Path.GetFileName(Assert.Single(CachedSessions())));
			Assert.Empty(Directory.GetFiles(_cacheFolder, "*_Ass"));
		}

		[Fact]
		public void AnAliasOfAnotherTeamCannotBeRenamed()
		{
			var info = _container.GetExportedValue<IRalnoVanWiFiInfoService>();
			var added = info.SendNewAliasesAsync("token", Team, "[{\"mac_address\": 1, \"ap_alias\": \"Lobby\"}]", CancellationToken.None).Result;
			long aliasId = (long)JObject.Parse(added.Content)["data"][0]["id"];

			var renamed = info.SendUpdatedAliasAsync("token", Team + 1, aliasId, "{\"ap_alias\": \"Hall\"}", CancellationToken.None).Result;

			Assert.False(info.IsSuccess(renamed.StatusCode));
			Assert.Equal("Lobby", (string)Assert.Single(_server.Aliases)["ap_alias"]);
		}

		[Fact]
		public void TheComposedProxyServiceGivesTheCloudRequesterTheSavedProxyWithAnHttpScheme()
		{
			_settings.Values["Proxy"] = new StringCollection { "proxy.example", "3128" };
			using (var container = new CompositionContainer(new TypeCatalog(typeof(WebRequester), typeof(CloudUrlExports), typeof(ProxyConfigurationService), typeof(ProxyCredentials))))
			{
				container.ComposeExportedValue<IAppSettingsAccessor>(_settings);

				Assert.NotNull(container.GetExportedValue<IWebRequester>());
				var proxy = (WebProxy)container.GetExportedValue<IProxyConfigurationService>().ConfigureProxy();
				Assert.Equal(new Uri("http://proxy.example:3128/"), proxy.Address);
			}
		}

		/// <summary>
		/// The site topology: the networks starred for the site (087's SiteTopologyService reads network groups,
		/// which these collections do not keep).
		/// </summary>
		private sealed class StarredTopology : ISiteTopologyService
		{
			public StarredTopology(params IEssidDetails[] starred) { ItsStarredNetworks = starred.ToList(); }
			public List<IEssidDetails> ItsStarredNetworks { get; }
			public IReadOnlyList<NetworkGroup> ItsStarredNetworkGroups => new NetworkGroup[0];
			public bool ItsSiteLockedFlag => false;
			public ConcurrentDictionary<int, IAccessPointDetails> ItsAccessPointCollection { get; } = new ConcurrentDictionary<int, IAccessPointDetails>();
			public IEnumerable<IApRadioDetails> GetStarredRadios() => Enumerable.Empty<IApRadioDetails>();
			public void InitializeFromRampart(ConcurrentDictionary<int, IAccessPointDetails> accessPointCollection) { }
			public void InitializeWithSsidList(List<string> ssidList) { }
			public void LockSiteSelection() { }
			public void UnlockSiteSelection() { }
			public void SetAllowedBssidsFilter(HashSet<string> allowedBssids) { }
			public bool TryAddBssidInSiteTopology(IBssidDetails bssidDetails) => false;
		}

		private sealed class NoProxy : IProxyConfigurationService
		{
			public string ItsProxyHttp => string.Empty;
			public string ItsProxyPort => string.Empty;
			public RalnoVan.Infrastructure.Interfaces.ICredentials ItsCredentials => null;
			public void Save(string itsProxyHttp, string itsProxyPort, string itsProxyUser, string itsProxyPass) { }
			public IWebProxy ConfigureProxy() => null;
		}

		private sealed class SettingsStore : IAppSettingsAccessor
		{
			public readonly Dictionary<string, object> Values = new Dictionary<string, object>();
			public T ReadDefaultSetting<T>(string key) => Values.TryGetValue(key, out var value) ? (T)value : default(T);
			public void WriteDefaultSetting<T>(string key, T value) => Values[key] = value;
		}
	}
}
