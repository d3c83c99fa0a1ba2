/*
 * Tracks a Wi-Fi survey session, the site it belongs to, and the room snapshots taken there, and
 * uploads them to a cloud service. Initialize creates the Session, subscribes to scan, snapshot
 * and user events, and starts a five-second timer. Each timer tick sends the current site's unsent
 * snapshots, then any sessions cached earlier. Live scan events collect seen BSSIDs until a
 * threshold is reached, and those BSSIDs drive a per-team query for previous sites, which are
 * deduplicated and published. ResetSite and FinalizeSession move a finished session into the cache
 * and start a new one. _sessionLock guards the seen-BSSID map, and an interlocked flag stops timer
 * uploads from overlapping.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using RalnoVan.Cloud.Events;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;
using Bandwidth = RalnoVan.Inssider.Cloud.Models.Bandwidth;
using LocalNetworkDetails = RalnoVan.Inssider.Cloud.Models.LocalNetworkDetails;
using NetworkTopologyAccessPoint = RalnoVan.Inssider.Cloud.Models.NetworkTopologyAccessPoint;
using RoomSnapshot = RalnoVan.Inssider.Cloud.Models.RoomSnapshot;
using UserNetworkActivities = RalnoVan.Inssider.Cloud.Models.UserNetworkActivities;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Provisioning.Events;
using RalnoVan.Provisioning.Models;
using RalnoVan.UnilyticsLogger;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;
using Newtonsoft.Json;

namespace RalnoVan.Cloud.Services
{
	/// <summary>
	///  ReSharper will complain that most of the methods can be static, but it's important to note that SessionService is
	///  exported.  This means it would become impossible to mock as well as change its behavior in the future.
	/// </summary>
	[Export(typeof(ISessionService))]
	public partial class SessionService : ISessionService, IDisposable
	{
		/// <summary>
		/// Services that rely on access to the <see cref="Session" />
		/// </summary>
		private readonly IRoomSnapshotService _roomSnapshotService;
		/// <summary>
		/// Replaced by InitializeCache. Also used by FinalizeSession to cache finished sessions and
		/// by UploadCachedSessions to resend them.
		/// </summary>
		private ISessionCacheService _sessionCacheService;
		private readonly IRalnoVanWiFiInfoService _webRequester;
		/// <summary>
		/// Replaced whenever a RefreshUserEvent arrives. Supplies the selected team for new
		/// sessions and the cookie for every web request.
		/// </summary>
		private User _user;
		private readonly IEventAggregator _eventAggregator;
		private readonly INetworkTopologyTranslationService _networkTopologyTranslationService;
		private readonly IClientMetaDataCloudService _clientMetaDataCloudService;

		[Import]
		private ScanningStateModel _scanningStateModel;

		/// <summary>
		/// Session being built for the current site. It is created by Initialize, replaced by
		/// FinalizeSession, and recreated lazily by GetUpdatedSession if it is null.
		/// </summary>
		protected Session _session;
		private SubscriptionToken _essidDetailsUpdatedEventSubToken;
		private SubscriptionToken _snapshotTakenSubToken;
		/// <summary>
		/// Maps each seen BSSID, keyed by its MAC as a ulong, to its SSID. A repeated MAC
		/// overwrites its entry. All access goes through _sessionLock, and the map is emptied on
		/// Initialize, on site selection and on ResetSite.
		/// </summary>
		private Dictionary<ulong, string> _bssidsSeen;
		private readonly object _sessionLock; // Used for concurrency issues
		/// <summary>
		/// Set by ResetSite and cleared by ObtainPreviousSiteResults once it publishes a site list
		/// after the reset.
		/// </summary>
		protected bool _siteResetInProgressFlag;
		/// <summary>
		/// Set by every SnapshotTakenEvent and cleared only in FinalizeSession. ResetSite reads it
		/// to decide whether there is anything to finalize.
		/// </summary>
		private bool _snapshotTakenFlag;
		protected bool _toastAfterSiteInfoDataGatheredFlag;
		/// <summary>
		/// Compared with _numOfSitesCreated in ItsHasReachedMaxSitesFlag. It is set only by
		/// Initialize.
		/// </summary>
		private int _maxSitesAllowed;
		/// <summary>
		/// Taken from the highest max_id returned across all teams by the previous-sites query.
		/// </summary>
		private int _numOfSitesCreated;
		/// <summary>
		/// Counts live scan events since the last reset. It is compared with ItsMaxScansForQuery.
		/// </summary>
		private int _scanCount;
		private bool _disposed;
		/// <summary>
		/// One shared countdown supplies temporary ids for both sites and rooms. Initialize sets it
		/// to -1, so every temporary id is negative.
		/// </summary>
		private int _newIdIncrementer;
		private System.Timers.Timer _uploadTimer;
		/// <summary>
		/// Holds 0 when idle and 1 while a timer upload runs. It is only changed through
		/// Interlocked.
		/// </summary>
		private int _uploadInProgress;

		public string ItsSiteName => ItsCurrentSite != null ? ItsCurrentSite.name : string.Empty;

		public long? ItsSiteId
		{
			get
			{
				var siteInfo = ItsCurrentSite;
				if (siteInfo == null)
					return null;
				else
					return siteInfo.id;
			}
		}

		#region Session State

		/// <summary>
		///     Current site where tests are being run, this is the site
		///     we would be posting tests to.
		/// </summary>
		public SiteInfo ItsCurrentSite { get; set; }

		public bool ItsUnlimited { get; private set; }
		public int ItsMaxRoomsPerSite { get; private set; }

		/// <summary>
		/// Example: not unlimited, maxSites 3 and 3 sites created gives true. When ItsUnlimited is
		/// set, the limit never applies.
		/// </summary>
		public bool ItsHasReachedMaxSitesFlag => !ItsUnlimited && (_numOfSitesCreated >= _maxSitesAllowed);

		private string _appVersion;

		public string ItsAppVersion
		{
			get { return _appVersion; }
			set
			{
				_appVersion = value;
				// Pushes the version into the live session right away. Sessions created later copy
				// _appVersion in Initialize and GetUpdatedSession.
				if (_session != null)
				{
					_session.SetAppVersion(_appVersion);
				}
			}
		}

		#endregion

		public UserNetworkActivities ItsUserNetworkActivities { get; private set; }
		public Bandwidth ItsBestBandwidth { get; private set; }
		/// <summary>
		/// This threshold and the next end the BSSID gathering in OnEssidCollectionUpdated,
		/// whichever is reached first. The constructor sets them to 100 and 3.
		/// </summary>
		public int ItsBssidsSeenForQuery { get; set; }
		public int ItsMaxScansForQuery { get; set; }

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="SessionService"/> class.
		/// The ImportingConstructor attribute is needed to be able to specify which constructors we want
		/// to use for importing!
		/// </summary>
		/// <param name="eventAggregator">The event aggregator.</param>
		/// <param name="networkTopologyTranslationService">ResultTranslationService.</param>
		/// <param name="webRequester">The web requester.</param>
		/// <param name="user">The user.</param>
		/// <param name="roomSnapshotService"></param>
		/// <param name="sessionCacheService"></param>
		/// <param name="clientMetaDataCloudService"></param>
		[ImportingConstructor]
		public SessionService(IEventAggregator eventAggregator,
							  INetworkTopologyTranslationService networkTopologyTranslationService,
							  IRoomSnapshotService roomSnapshotService,
							  ISessionCacheService sessionCacheService,
							  IRalnoVanWiFiInfoService webRequester,
							  User user,
							  IClientMetaDataCloudService clientMetaDataCloudService)
		{
			// Only stores dependencies and defaults. No Session exists yet, so Initialize must run
			// before methods that read _session directly, such as SetLocalNetworkDetails and
			// InitializeWithSelectedSite.
			_eventAggregator = eventAggregator;

			_networkTopologyTranslationService = networkTopologyTranslationService;
			_webRequester = webRequester;
			_user = user;
			_sessionLock = new object(); // Used for concurrency issues

			_roomSnapshotService = roomSnapshotService;
			_sessionCacheService = sessionCacheService;
			_clientMetaDataCloudService = clientMetaDataCloudService;

			ItsCurrentSite = null;
			ItsBssidsSeenForQuery = 100;
			ItsMaxScansForQuery = 3;
		}

		#endregion

		#region External Methods

		public void Initialize(
			[NotNull] string cacheFolderPath,
			bool unlimited,
			int maxSites = 0,
			int maxRoomsPerSite = 0)
		{
			ItsUnlimited = unlimited;

			// Restarting the countdown at -1 keeps temporary ids negative. SendSession relies on
			// this to recognise rooms the cloud has not assigned yet.
			_newIdIncrementer = -1;
			_maxSitesAllowed = maxSites;
			ItsMaxRoomsPerSite = maxRoomsPerSite;

			// Initialize our session cache
			_sessionCacheService.InitializeWithCacheFolderPath(cacheFolderPath);

			ItsCurrentSite = null;

			var selectedTeam = _user.ItsSelectedTeam;
			// A user without a selected team produces a session whose team id is null.
			var session = new Session(selectedTeam != null ? selectedTeam.GetId() : (uint?)null);
			session.SetAppVersion(_appVersion);
			_session = session;

			ItsBestBandwidth = new Bandwidth();

			lock (_sessionLock)
			{
				_bssidsSeen = new Dictionary<ulong, string>();
			}

			// Subscriptions are made after _session and _bssidsSeen exist, because the handlers
			// write to both.
			SubscribeToEvents();

			// Auto-resetting 5000 ms timer. Elapsed runs on a thread-pool thread, so ticks can
			// overlap with each other and with UI calls; OnUploadTimerElapsed guards against the
			// overlap.
			_uploadTimer = new System.Timers.Timer(5 * 1000);
			_uploadTimer.AutoReset = true;
			_uploadTimer.Elapsed += OnUploadTimerElapsed;
			_uploadTimer.Start();
		}

		/// <summary>
		/// Initializes the session cache and uploads the sessions it still holds.
		/// </summary>
		/// <param name="sessionCacheService"></param>
		/// <param name="cacheFolderPath">
		/// path for our cache file
		/// </param>
		/// <returns>Task</returns>
		public async Task InitializeCache(ISessionCacheService sessionCacheService, [NotNull] string cacheFolderPath)
		{
			_sessionCacheService = sessionCacheService;

			// The null-conditional call lets a null service skip initialization. The upload below
			// still runs.
			_sessionCacheService?.InitializeWithCacheFolderPath(cacheFolderPath);

			await UploadCachedSessions().ConfigureAwait(false);
		}

		/// <summary>
		/// Internal method to subscribe to the snapshot taken, EssidDetails and refresh user events
		/// </summary>
		private void SubscribeToEvents()
		{
			_snapshotTakenSubToken = _eventAggregator.GetEvent<SnapshotTakenEvent>()
													.Subscribe(OnSnapshotTaken, true);

			// The token is kept so that OnEssidCollectionUpdated and UnsubscribeFromEvents can
			// detach this handler on their own.
			_essidDetailsUpdatedEventSubToken =
				((RalnoVan.Infrastructure.Events.BaseEvent<ICollection<IEssidDetails>>)_eventAggregator.GetEvent<EssidCollectionUpdatedEvent>())
					.Subscribe(OnEssidCollectionUpdated, true);

			_eventAggregator.GetEvent<RefreshUserEvent>()
							.Subscribe(OnRefreshUser);
		}

		/// <summary>
		/// Unsubscribe from our snapshot taken and EssidDetails events
		/// </summary>
		private void UnsubscribeFromEvents()
		{
			// Each token is nulled after removal, so calling this twice is harmless. ResetSite
			// does that, through FinalizeSession.
			if (_snapshotTakenSubToken != null)
			{
				_eventAggregator.GetEvent<SnapshotTakenEvent>().Unsubscribe(_snapshotTakenSubToken);
				_snapshotTakenSubToken.Dispose();
				_snapshotTakenSubToken = null;
			}

			if (_essidDetailsUpdatedEventSubToken != null)
			{
				_eventAggregator.GetEvent<EssidCollectionUpdatedEvent>().Unsubscribe(_essidDetailsUpdatedEventSubToken);
				_essidDetailsUpdatedEventSubToken.Dispose();
				_essidDetailsUpdatedEventSubToken = null;
			}
		}

		/// <summary>
		/// Will create new Room for currently checked in site with a temporary id.
		/// </summary>
		/// <param name="roomName">Friendly name of room</param>
		/// <returns></returns>
		public Room CreateRoom(string roomName)
		{
			// Example: right after Initialize, CreateSite gets id -1 and the next CreateRoom gets
			// -2, because both draw from the same counter.
			var newRoom = new Room(_newIdIncrementer, roomName);
			// The flag makes PrepareSessionForUpload list this room in ItsNewRooms.
			newRoom.ItsIsNewRoomFlag = true; // indicates this room should be created in the cloud.

			_newIdIncrementer -= 1;

			return newRoom;
		}

		/// <summary>
		/// Will create a new site with a temporary id
		/// </summary>
		/// <param name="newSiteName">Friendly name of site</param>
		/// <returns></returns>
		public SiteInfo CreateSite(string newSiteName)
		{
			var newSite = new SiteInfo();
			newSite.name = newSiteName;

			var newSiteId = _newIdIncrementer;
			_newIdIncrementer = newSiteId - 1;
			newSite.id = newSiteId;

			newSite.ItsRoomsList = new List<Room>();
			newSite.ItsAccessPointList = new List<NetworkTopologyAccessPoint>();
			newSite.ItsUserNetworkActivities = new UserNetworkActivities();
			newSite.ItsBssids = new Dictionary<ulong, string>();
			// The flag is set to true only after a successful SendSession, which also replaces the
			// temporary id with the cloud's site id.
			newSite.ItsExistsInCloudFlag = false;

			return newSite;
		}

		/// <summary>
		/// Takes a snapshot of the given room
		/// </summary>
		/// <param name="room"></param>
		public RoomSnapshot TakeSnapshot(Room room)
		{
			return _roomSnapshotService.TakeSnapshot(room);
		}

		/// <summary>
		/// Sends room snapshot data of the current site to cloud
		/// </summary>
		public async Task<bool> SendSnapshots()
		{
			// The upload fills and serializes a clone, so the live session is not overwritten with
			// snapshot lists. Returns false when there is nothing unsent for the current site.
			var session = GetUpdatedSession().Clone();

			if (!PrepareSessionForUpload(session))
				return false;

			return await SendSession(session);
		}

		/// <summary>
		/// If we have any active cached snapshots for this room, deletes them
		/// </summary>
		/// <param name="room"></param>
		public void RemoveAllSnapshotsOfRoom(Room room)
		{
			_roomSnapshotService.RemoveAllSnapshotsOfRoom(room);
		}

		#region Site Information Methods

		/// <summary>
		///     Creates the session if needed and populates it with data from our currently
		///     checked in site.
		/// </summary>
		private Session GetUpdatedSession()
		{
			// Rebuilds a session the same way Initialize does, including a fresh Bandwidth. Site
			// fields are then reapplied on every call.
			if (_session == null)
			{
				var selectedTeam = _user.ItsSelectedTeam;
				var session = new Session(selectedTeam != null ? selectedTeam.GetId() : (uint?)null);
				session.SetAppVersion(ItsAppVersion);
				_session = session;
				ItsBestBandwidth = new Bandwidth();
			}

			ApplyCurrentSiteToSession();

			return _session;
		}

		private void ApplyCurrentSiteToSession()
		{
			if (ItsCurrentSite == null)
			{
				// A site id of -1 together with an empty name marks a session with no site.
				_session.ItsSiteId = -1;
				_session.ItsSiteName = string.Empty;
				return;
			}

			_session.ItsSiteId = ItsCurrentSite.id;
			_session.ItsSiteName = ItsCurrentSite.name;
			_session.ItsSiteIntent = ItsCurrentSite.intent;
			_session.ItsSiteCoordinates = ItsCurrentSite.ItsSiteCoordinates;
		}

		private void OnRefreshUser(User user)
		{
			_user = user;
		}

		/// <summary>
		///     Caches the current session for upload and starts a new one
		/// </summary>
		public void FinalizeSession()
		{
			UnsubscribeFromEvents();

			// With no snapshots at all, it returns before caching or resetting, so the current
			// session and _snapshotTakenFlag stay as they are.
			if (_roomSnapshotService.ItsRoomSnapshots.Count == 0)
				return;

			if (_session != null && PrepareSessionForUpload(_session))
			{
				// Caches the live session itself, not a clone. A new Session replaces it right
				// after, so later changes do not reach the cached one.
				_sessionCacheService?.CacheSession(_session);
			}

			_snapshotTakenFlag = false;
			_roomSnapshotService.Reset();

			var selectedTeam = _user.ItsSelectedTeam;
			_session = new Session(selectedTeam != null ? selectedTeam.GetId() : (uint?)null);
		}

		private bool PrepareSessionForUpload(Session session)
		{
			var snapshots = GetSnapshotsOfCurrentSite();
			// Only unsent snapshots are kept. Once SendSession marks them sent, later timer ticks
			// return false here and post nothing.
			session.ItsRoomSnapshots = snapshots.Where(snapshot => !snapshot.ItsHasBeenSentFlag).ToList();

			if (session.ItsRoomSnapshots.Count == 0)
				return false;

			session.ItsAccessPoints = _networkTopologyTranslationService.GetItsNetworkTopologyAccessPoints();

			// Runs under the same lock that scan events use to write _bssidsSeen.
			lock (_sessionLock)
			{
				session.ItsNetworkTopology = _networkTopologyTranslationService.GetAllBssids();
			}

			if (_clientMetaDataCloudService != null)
			{
				session.ItsClientMetaData = _clientMetaDataCloudService.GetClientMetaData();
			}

			// ItsCurrentSite cannot be null here. A null site gives no snapshots, and the method
			// would already have returned false.
			session.ItsNewRooms = ItsCurrentSite.ItsRoomsList.FindAll(room => room.ItsIsNewRoomFlag);
			session.ItsBestBandwidth = ItsBestBandwidth;

			return true;
		}

		private List<RoomSnapshot> GetSnapshotsOfCurrentSite()
		{
			var snapshots = new List<RoomSnapshot>();

			if (ItsCurrentSite == null)
				return snapshots;

			// Keeps the snapshots whose room id matches a room of the current site. A snapshot is
			// added once for each room with the same id. The cost is snapshots × rooms.
			foreach (var snapshot in _roomSnapshotService.ItsRoomSnapshots)
			{
				foreach (var room in ItsCurrentSite.ItsRoomsList)
				{
					if (room.ItsId == snapshot.ItsRoomId)
						snapshots.Add(snapshot);
				}
			}

			return snapshots;
		}

		private async Task<bool> SendSession(Session session)
		{
			var sessionJson = JsonConvert.SerializeObject(session);

			RalnoVanWebResponse webResponse;
			try
			{
				// Only cancellation is caught here. Any other exception from the request goes to
				// the caller.
				webResponse = await _webRequester.SendSessionAsync(_user.GetUserCookie(), session.ItsTeamId, sessionJson, CancellationToken.None)
												.ConfigureAwait(false);
			}
			catch (OperationCanceledException)
			{
				SensorLogging.ItsLogger.AppendSensorLog("Send site snapshot request has been aborted");
				return false;
			}

			// Only a Created result counts as a successful upload. Every other status returns
			// false, and the snapshots are sent again on a later tick.
			if (webResponse.GetHttpRequestResult() != HttpRequestResult.Created)
				return false;

			try
			{
				var siteResponse = JsonConvert.DeserializeObject<SendSiteSnapshotResponse>(webResponse.GetResponseString())?.data;
				if (siteResponse == null)
					return false;

				// The returned ids go to the live _session and the site, not to the clone, so the
				// next GetUpdatedSession applies the cloud site id.
				_session.ItsSiteId = siteResponse.site_id;
				_session.ItsVisitId = siteResponse.visit_id;
				ItsCurrentSite.id = _session.ItsSiteId;
				ItsCurrentSite.ItsExistsInCloudFlag = true;

				foreach (var snapshot in session.ItsRoomSnapshots)
				{
					// Snapshots are matched to room visits by exact timestamp. An unmatched
					// snapshot stays unsent and is retried.
					var roomVisit = siteResponse.room_visits?.FirstOrDefault(visit => visit.timestamp == snapshot.ItsTimestamp);
					if (roomVisit == null)
						continue;

					// These snapshot objects are the same instances the room snapshot service
					// holds, so the sent flag is seen by the next GetSnapshotsOfCurrentSite.
					snapshot.ItsHasBeenSentFlag = true;
					snapshot.ItsRoomVisitId = roomVisit.visit_id;

					// Rooms with non-negative ids already exist in the cloud. For a temporary id,
					// for example -2, the matching room takes the cloud's room_id, say 57.
					if (snapshot.ItsRoomId >= 0)
						continue;

					var room = ItsCurrentSite.ItsRoomsList.FirstOrDefault(r => r.ItsId == snapshot.ItsRoomId);
					if (room != null)
					{
						room.ItsId = (int)roomVisit.room_id;
					}
				}

				if (siteResponse.client_meta_data != null)
				{
					_clientMetaDataCloudService.ImportCloudAliases(siteResponse.client_meta_data);
				}

				if (siteResponse.user_network_activities != null)
				{
					ItsUserNetworkActivities = siteResponse.user_network_activities;
				}

				// Only the first best bandwidth from the cloud is adopted. Once ItsMinBandwidth is
				// set, later values are ignored.
				if (siteResponse.best_bandwidth != null && ItsBestBandwidth.ItsMinBandwidth == null)
				{
					ItsBestBandwidth.ItsMinBandwidth = siteResponse.best_bandwidth.ItsMinBandwidth;
					_eventAggregator.GetEvent<UpdatedMinBandwidthEvent>().Publish(ItsBestBandwidth.ItsMinBandwidth);
				}
			}
			catch (JsonReaderException)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		///     Attempts to retrieve list of previous sites of every team of the user.
		///     Publishes event that will populate our Sites Tree view.
		/// </summary>
		private async Task ObtainPreviousSiteResults()
		{
			if (_user.Teams == null || _user.Teams.Length == 0)
			{
				// An empty list is still published, so listeners always get a result.
				SensorLogging.ItsLogger.AppendSensorLog("No team organizations available, not obtaining site info");
				((RalnoVan.Infrastructure.Events.BaseEvent<List<SiteInfo>>)_eventAggregator.GetEvent<PreviousSiteInfoAvailableEvent>())
					.Publish(new List<SiteInfo>());
				return;
			}

			var previousSiteInfoList = new List<SiteInfo>();
			var lastSessionMaxId = 0;
			var obtainedSitesFlag = false;

			// Iterating through all of the organizations because our users could have access to more than 1 org
			foreach (var organization in _user.Teams)
			{
				if (organization == null)
				{
					SensorLogging.ItsLogger.AppendSensorLog("Null organization - not obtaining site info");
					continue;
				}

				RalnoVanWebResponse webResponse;
				try
				{
					// One request per team, sent one after another, each carrying the same Base64
					// list of seen BSSIDs.
					var getListSitesTask = _webRequester.SendSiteInfoRequestAsync(_user.GetUserCookie(),
																			 organization.ItsOrganizationId,
																			 GetEncodedBssids(),
																			 CancellationToken.None)
														.ConfigureAwait(false);
					webResponse = await getListSitesTask;
				}
				catch (OperationCanceledException)
				{
					SensorLogging.ItsLogger.AppendSensorLog("Get Site Info request has been aborted for org Id: {0}", organization.ItsTeamId);
					continue;
				}
				catch (Exception ex)
				{
					SensorLogging.ItsLogger.AppendSensorLog("Error obtaining site info from webrequest for org Id: {0} - {1}", organization.ItsTeamId, ex.Message);
					continue;
				}

				var requestResult = webResponse.GetHttpRequestResult();

				if (requestResult == HttpRequestResult.Success)
				{
					try
					{
						var previousSites = JsonConvert.DeserializeObject<SiteInfoResponse>(webResponse.GetResponseString()).data;
						var deserializedSitesInfo = previousSites.sites;
						if (deserializedSitesInfo != null)
						{
							foreach (var siteInfo in deserializedSitesInfo)
								siteInfo.ItsOrganization = organization.ItsOrganizationId;

							previousSiteInfoList.AddRange(deserializedSitesInfo);
						}

						// Keeps the highest max_id across teams. Example: teams returning 4 and 9
						// leave 9.
						if (previousSites.max_id > lastSessionMaxId)
						{
							lastSessionMaxId = previousSites.max_id;
						}

						obtainedSitesFlag = true;

						SensorLogging.ItsLogger.AppendSensorLog("Obtained {0} sites for org Id: {1}",
																deserializedSitesInfo != null ? deserializedSitesInfo.Count : 0,
																organization.ItsTeamId);
					}
					catch (Exception ex)
					{
						SensorLogging.ItsLogger.AppendSensorLog("Error parsing site info data for org Id {0} - {1}", organization.ItsTeamId, ex.Message);
					}

					// A parse failure is only logged. That team adds no sites and does not set
					// obtainedSitesFlag.
					continue;
				}

				if (requestResult == HttpRequestResult.NoContent)
					continue;

				if (requestResult == HttpRequestResult.Unauthorized || requestResult == HttpRequestResult.Forbidden)
				{
					SensorLogging.ItsLogger.AppendSensorLog("Site Info request is not successful for org Id: {0}", organization.ItsTeamId);
					continue;
				}

				SensorLogging.ItsLogger.AppendSensorLog("Site Info request for org Id: {0} returned {1}", organization.ItsTeamId, requestResult);
			}

			// Nothing came back during a reset: an empty list is published and the reset flag
			// cleared. Outside a reset, it returns without publishing anything.
			if (!obtainedSitesFlag && _siteResetInProgressFlag)
			{
				SensorLogging.ItsLogger.AppendSensorLog("Updating id incrementer based on cached site info data");
				_siteResetInProgressFlag = false;
				((RalnoVan.Infrastructure.Events.BaseEvent<List<SiteInfo>>)_eventAggregator.GetEvent<PreviousSiteInfoAvailableEvent>())
					.Publish(new List<SiteInfo>());
				return;
			}

			if (!obtainedSitesFlag)
			{
				SensorLogging.ItsLogger.AppendSensorLog("Updating id incrementer based on cloud site info data");
				return;
			}

			// Ranks used only to break ties between copies of a shared site. The higher value
			// wins, and an unknown access group ranks -1.
			var organizationSiteDictionary = new Dictionary<string, int>
											 {
												 { "Live WiFi", 0 },
												 { "Enterprise", 1 },
												 { "Professional Services", 2 },
												 { "WiSpy Trial", 3 },
												 { "Survey", 4 },
												 { "Multiview", 5 },
												 { "Video Advisor", 6 },
												 { "Heatmap", 7 },
												 { "Unlicensed", 8 },
											 };

			var finalOrderedSiteInfoList = new List<SiteInfo>();

			// A site shared by several teams is returned once per team, keep only one of them
			foreach (var siteGroup in previousSiteInfoList.GroupBy(site => site.id))
			{
				if (siteGroup.Count() == 1)
				{
					finalOrderedSiteInfoList.Add(siteGroup.First());
					continue;
				}

				var selectedSite = siteGroup.OrderByDescending(site => site.ItsRoomsList?.Count ?? 0)
											.ThenByDescending(site => GetAccessGroupRank(site, organizationSiteDictionary))
											.First();
				finalOrderedSiteInfoList.Add(selectedSite);

				var otherTeamNames = siteGroup.Where(site => !ReferenceEquals(site, selectedSite))
											  .Select(GetTeamNameOfSite)
											  .ToList();
				var selectedTeam = _user.Teams.FirstOrDefault(team => team.ItsOrganizationId == selectedSite.ItsOrganization);
				var selectedTeamName = selectedTeam?.ItsName ?? "Unknown team";

				SensorLogging.ItsLogger.AppendSensorLog("Site {0} is shared by teams {1}, using the one of team {2}",
														selectedSite.name,
														string.Join(", ", otherTeamNames.Concat(new[] { selectedTeamName })),
														selectedTeamName);
			}

			// Reached only when at least one team answered, so a failed query never lowers the
			// count of created sites.
			_numOfSitesCreated = lastSessionMaxId;
			_siteResetInProgressFlag = false;
			((RalnoVan.Infrastructure.Events.BaseEvent<List<SiteInfo>>)_eventAggregator.GetEvent<PreviousSiteInfoAvailableEvent>())
				.Publish(finalOrderedSiteInfoList);
		}

		private int GetAccessGroupRank(SiteInfo site, Dictionary<string, int> accessGroupRanks)
		{
			// Resolves the site's team through ItsOrganization, which ObtainPreviousSiteResults
			// stamps on every site it receives.
			var team = _user.Teams.FirstOrDefault(t => t.ItsOrganizationId == site.ItsOrganization);
			var accessGroupName = team?.ItsSubscription?.ItsAccessGroupName?.Trim();

			// The access-group name is trimmed before lookup, so surrounding spaces still match.
			if (accessGroupName != null && accessGroupRanks.TryGetValue(accessGroupName, out var rank))
				return rank;

			return -1;
		}

		private string GetTeamNameOfSite(SiteInfo site)
		{
			var team = _user.Teams.FirstOrDefault(t => t.ItsOrganizationId == site.ItsOrganization);

			return team?.ItsName ?? "Unknown team";
		}

		/// <summary>
		///     Assigns the selected site to the session, switching to the team the site belongs to.
		/// </summary>
		/// <param name="siteInfo">
		///     Site that is currently checked in
		/// </param>
		public void InitializeWithSelectedSite([CanBeNull] SiteInfo siteInfo)
		{
			// A null site clears the session's site fields and ends here. Teams, BSSIDs and
			// bandwidth are left unchanged.
			ItsCurrentSite = siteInfo;

			if (ItsCurrentSite == null)
			{
				_session.ItsSiteId = -1;
				_session.ItsVisitId = null;
				_session.ItsSiteName = string.Empty;
				return;
			}

			_session.ItsSiteId = ItsCurrentSite.id;
			_session.ItsSiteName = ItsCurrentSite.name;
			// Clearing the visit id means the next upload starts a new visit for this site.
			_session.ItsVisitId = null;

			// A site tied to an organization switches the user's selected team and the session's
			// team id to it, and announces the change through SessionTeamChangedEvent.
			if (ItsCurrentSite.ItsOrganization.HasValue)
			{
				// IsTeamOfCurrentSite reads ItsOrganization.Value, which is only reached after the
				// HasValue check above.
				var siteTeam = _user.Teams?.FirstOrDefault(IsTeamOfCurrentSite);

				if (siteTeam != null)
				{
					var previousTeamName = _user.ItsSelectedTeam?.ItsName ?? "No selected team";
					var previousTeamId = _session.ItsTeamId;

					_user.ItsSelectedTeam = siteTeam;
					_session.ItsTeamId = ItsCurrentSite.ItsOrganization.Value;
					_eventAggregator.GetEvent<SessionTeamChangedEvent>().Publish(siteTeam.ItsTeamId);

					SensorLogging.ItsLogger.AppendSensorLog("Site {0} selected, switching from team {1} ({2}) to team {3} ({4})",
															ItsCurrentSite.name,
															previousTeamName,
															previousTeamId,
															siteTeam.ItsTeamId,
															siteTeam.ItsOrganizationId);
				}
				else
				{
					SensorLogging.ItsLogger.AppendSensorError("Site {0} belongs to organization {1}, which is not one of the user's teams",
															  ItsCurrentSite.name,
															  ItsCurrentSite.ItsOrganization.Value);
				}
			}

			ItsUserNetworkActivities = siteInfo.ItsUserNetworkActivities;

			lock (_sessionLock)
			{
				// Starts the BSSID collection over for the newly selected site.
				_bssidsSeen = new Dictionary<ulong, string>();
			}

			if (siteInfo.ItsBestBandwidth != null)
			{
				// A site without stored bandwidth keeps the previous ItsBestBandwidth. The event
				// below may then republish the old value.
				ItsBestBandwidth = siteInfo.ItsBestBandwidth;
			}

			if (ItsBestBandwidth.ItsMinBandwidth != null)
			{
				_eventAggregator.GetEvent<UpdatedMinBandwidthEvent>().Publish(ItsBestBandwidth.ItsMinBandwidth);
			}

			if (_clientMetaDataCloudService != null)
			{
				_clientMetaDataCloudService.SessionInfo = new ClientMetaDataSessionInfo(siteInfo);
			}
		}

		/// <summary>
		///     Allows us to populate _session object with network
		///     related details
		/// </summary>
		/// <param name="localNetworkDetails">
		///     Payload containing session information
		///     gathered from the wifi details page
		/// </param>
		public void SetLocalNetworkDetails(LocalNetworkDetails localNetworkDetails)
		{
			// Requires an existing _session, created by Initialize or GetUpdatedSession.
			_session.ItsLocalNetworkDetails = localNetworkDetails;
		}

		#endregion

		/// <summary>
		///     Resets key attributes of the session service
		/// </summary>
		/// <param name="finalize">
		///     When snapshots were taken, finalizes the session so it is cached for upload.
		/// </param>
		public void ResetSite(bool finalize)
		{
			// Detaching first keeps scan and snapshot events from changing state mid-reset.
			// Resubscribing at the end restarts the BSSID gathering and the previous-sites query.
			UnsubscribeFromEvents();

			_siteResetInProgressFlag = true;

			if (_snapshotTakenFlag)
			{
				if (finalize)
				{
					FinalizeSession();
				}
				else
				{
					// Snapshots exist but are not finalized, so the session and its snapshots stay
					// in place and only this flag is recorded.
					_toastAfterSiteInfoDataGatheredFlag = true;
				}
			}

			lock (_sessionLock)
			{
				_bssidsSeen = new Dictionary<ulong, string>();
			}

			_scanCount = 0;

			SubscribeToEvents();
		}

		#endregion

		private async void OnEssidCollectionUpdated(ICollection<IEssidDetails> essidDetails)
		{
			// Scan events count only while live data is shown. A missing import is treated the
			// same as no live data.
			if (_scanningStateModel == null || !_scanningStateModel.ItsIsLiveDataFlag)
				return;

			_scanCount += 1;

			lock (_sessionLock)
			{
				foreach (var essid in essidDetails)
				{
					foreach (var bssid in essid.ItsBssidCollection.Values)
					{
						// Example: two ESSIDs with three BSSIDs each add six entries. A MAC
						// already present only has its SSID overwritten.
						_bssidsSeen[bssid.ItsMacAddress.ItsUlongValue] = bssid.ItsSsid;
					}
				}
			}

			// Wait until enough networks were seen, or enough scans were done
			if (_bssidsSeen.Count < ItsBssidsSeenForQuery && _scanCount < ItsMaxScansForQuery)
				return;

			// Detaching right after the threshold makes the query run once per gathering cycle.
			// ResetSite subscribes again.
			if (_essidDetailsUpdatedEventSubToken != null)
			{
				_eventAggregator.GetEvent<EssidCollectionUpdatedEvent>().Unsubscribe(_essidDetailsUpdatedEventSubToken);
				_essidDetailsUpdatedEventSubToken = null;
			}

			await ObtainPreviousSiteResults();
		}

		private async void OnUploadTimerElapsed(object sender, ElapsedEventArgs e)
		{
			// If a previous tick is still running, the flag is already 1, CompareExchange returns
			// 1, and this tick is skipped.
			if (Interlocked.CompareExchange(ref _uploadInProgress, 1, 0) != 0)
				return;

			try
			{
				// The current site's snapshots are sent before older cached sessions.
				await SendSnapshots().ConfigureAwait(false);
				await UploadCachedSessions().ConfigureAwait(false);
			}
			finally
			{
				// Runs in finally, so a failed upload does not leave the flag at 1 and block every
				// later tick.
				Interlocked.Exchange(ref _uploadInProgress, 0);
			}
		}

		private async Task UploadCachedSessions()
		{
			try
			{
				// The token cancels the cache upload after the number of minutes the cache service
				// reports. The resulting cancellation is swallowed below.
				using (var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromMinutes(_sessionCacheService.ItsCacheSendCancelMinutes)))
				{
					await _sessionCacheService.SendCachedEventsFromPreviousSessionsAsync(_user.GetUserCookie(), cancellationTokenSource.Token)
											  .ConfigureAwait(false);
				}
			}
			catch (OperationCanceledException)
			{
			}
		}

		private void StopUploadTimer()
		{
			if (_uploadTimer != null)
			{
				// The handler is detached before stopping, so a tick that is already queued does
				// not start a new upload.
				_uploadTimer.Elapsed -= OnUploadTimerElapsed;
				_uploadTimer.Stop();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// _disposed makes repeated Dispose calls do nothing.
			if (_disposed)
				return;

			if (disposing)
			{
				UnsubscribeFromEvents();
				StopUploadTimer();
			}

			_disposed = true;
		}

		private string GetEncodedBssids()
		{
			lock (_sessionLock)
			{
				// Example: keys 1 and 255 join as "1,255". That text is UTF-8 encoded and then
				// Base64 encoded for the site-info request.
				var bssids = string.Join(",", _bssidsSeen.Keys);
				return Convert.ToBase64String(Encoding.UTF8.GetBytes(bssids));
			}
		}

		private void OnSnapshotTaken(EventArgs eventArgs)
		{
			// Only records that a snapshot happened. ResetSite uses this to decide between
			// finalizing the session and setting the toast flag.
			_snapshotTakenFlag = true;
		}

		private bool IsTeamOfCurrentSite(Team team)
		{
			return team.ItsOrganizationId == ItsCurrentSite.ItsOrganization.Value;
		}
	}
}
