using RestSharp;
using RalnoVan.Event;
using RalnoVan.Interface;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.Cloud.Models;
using RalnoVan.Local.Cloud.Interfaces;
using RalnoVan.Provisioning.Models;
using RalnoVan.View;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Timer = System.Timers.Timer;

namespace RalnoVan.Services
{
    /// <summary>
    /// SnapshotSessionService is a service class used to package all snapshots we are sending to cloud. 
    /// It also handles sending the network topology, upon sending snapshots.
    /// </summary>
    [Export(typeof(ISnapshotSessionService))]
    [Export(typeof(SnapshotSessionService))]
    public class SnapshotSessionService : ISnapshotSessionService, IDisposable
    {
        #region Private Properties

        /// <summary>
        /// HTTP status code returned when the server can't process the request.
        /// </summary>
        private const int UnprocessableEntityStatusCode = 422;

        /// <summary>
        /// EventAggregator
        /// </summary>
        private IEventAggregator itsEventAggregator;
        /// <summary>
        /// Used to call API endpoints.
        /// </summary>
        private IWebRequester itsWebRequester;
        /// <summary>
        /// Client info contains client type and client version number.
        /// </summary>
        private string itsClientAppVersion;
        /// <summary>
        /// Used to get the room snapshots.
        /// </summary>
        private IRoomSnapshotService itsRoomSnapshotService;
        /// <summary>
        /// Used to get the radio groups seen.
        /// </summary>
        private INetworkDataProvider itsNetworkDataProvider;
        /// <summary>
        /// User's settings.
        /// </summary>
        private User itsCurrentUser;
        /// <summary>
        /// List of access points seen for the current room.
        /// </summary>
        private Dictionary<ulong, string> itsBssidSsidPairs;
        /// <summary>
        /// SnapshotSession.
        /// </summary>
        private SnapshotSession itsSnapshotSession;

        /// <summary>
        /// has been updated first time flag
        /// </summary>
        private bool itsHasBeenUpdatedFirstTimeFlag;

		/// <summary>
		/// Has the class been disposed?
		/// </summary>
		private bool itsDisposedFlag;

        /// <summary>
        /// Count of active sites
        /// </summary>
        private int itsActiveSitesCount;

        /// <summary>
        /// Maximum allowed sites
        /// </summary>
        private int itsMaxSitesFlag;

        /// <summary>
        /// Timer for will call for site snapshot data
        /// </summary>
        private Timer itsTimer;

        /// <summary>
        /// token passed from subscribing to wifi data available event
        /// </summary>
        private SubscriptionToken itsSubscriptionToken;

        #endregion Private Properties

        #region Public Properties

        public string ItsSiteName
        {
            get
            {
                if (ItsCurrentSite != null)
                {
                    return ItsCurrentSite.ItsSiteName;
                }

                return string.Empty;
            }
        }

        public long? ItsSiteId
        {
            get
            {
                // The property is read once into a local so the null check and the returned id
                // come from the same site.
                var site = ItsCurrentSite;
                if (site == null)
                {
                    return null;
                }

                return site.ItsSiteId;
            }
        }

        /// <summary>
        /// Site information.
        /// </summary>
        public SiteInfo ItsCurrentSite { get; set; }

        /// <summary>
        /// Does not allow current site elevation.
        /// </summary>
        public bool ItsUnlimited { get; private set; }

        public int ItsMaxRoomsPerSite { get; private set; }

        public bool ItsHasReachedMaxSitesFlag
        {
            get
            {
                // With an unlimited plan, the site limit is never reported as reached.
                if (ItsUnlimited == true)
                {
                    return false;
                }
                // With no entitlement, both the count and the maximum stay 0, and 0 >= 0 reports
                // the limit as reached unless ItsUnlimited is true.
                return itsActiveSitesCount >= itsMaxSitesFlag;
            }
        }
            

        /// <summary>
        /// Gets or sets the user network activities.
        /// </summary>
        public UserNetworkActivities ItsUserNetworkActivities { get; private set; }

        /// <summary>
        /// Gets or sets the best bandwidth.
        /// </summary>
        public Bandwidth ItsBestBandwidth { get; private set; }

        #endregion Public Properties

        #region Constructor

        /// <summary>
        /// assmbling snapshot session
        /// </summary>
        /// <param name="webRequester"></param>
        /// <param name="currentUser"></param>
        /// <param name="roomSnapshotService"></param>
        /// <param name="networkDataProvider"></param>
        [ImportingConstructor]
        public SnapshotSessionService(IEventAggregator eventAggregator, IWebRequester webRequester, User currentUser,
            IRoomSnapshotService roomSnapshotService, INetworkDataProvider networkDataProvider)
        {
            itsEventAggregator = eventAggregator;
            itsWebRequester = webRequester;
            itsCurrentUser = currentUser;
            itsRoomSnapshotService = roomSnapshotService;
            itsNetworkDataProvider = networkDataProvider;

            itsClientAppVersion = string.Format("{0} {1}", ApplicationInformation.GetTitle(), ApplicationInformation.GetVersion());
            itsBssidSsidPairs = new Dictionary<ulong, string>();
            // The team id is null when the user has no selected team.
            itsSnapshotSession = new SnapshotSession(itsCurrentUser.ItsSelectedTeam?.ItsId) { ItsAppVersion = itsClientAppVersion };

            // set maximum numbers with entitlements, set timer and will call up site info data
            SetMaximums();	        
			SetTimer();       
            SubscribeCollectWifiDataTask();
        }

        /// <summary>
        /// subscribes to the WifiDataAvailableEvent
        /// </summary>
        private void SubscribeCollectWifiDataTask()
        {
            // The second argument keeps a strong reference to this handler in the event. The
            // subscription therefore lasts until UnHookEvents or the self-unsubscribe in
            // CollectWifiDataTask removes it.
            itsSubscriptionToken =
                this.itsEventAggregator.GetEvent<WifiDataAvailableEvent>().Subscribe(CollectWifiDataTask, true);
        }

        /// <summary>
        /// gets rid of subscriptiontokens
        /// </summary>
        public void UnHookEvents()
        {
            if (itsSubscriptionToken != null)
            {
                this.itsEventAggregator.GetEvent<WifiDataAvailableEvent>().Unsubscribe(itsSubscriptionToken);
                // The token is disposed and cleared so a second call does nothing.
                this.itsSubscriptionToken.Dispose();
                itsSubscriptionToken = null;
            }
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Initializes the service with the selected site information.
        /// </summary>
        /// <param name="siteInfo">Site user selected info.</param>
		public void InitializeWithSelectedSite(SiteInfo siteInfo)
		{
            this.ItsCurrentSite = siteInfo;

            // With no site, the session carries id -1 and an empty name, the same values
            // SetSessionProperties uses. The seen pairs and best bandwidth are kept.
            if (ItsCurrentSite == null)
            {
                this.itsSnapshotSession.ItsSiteId = -1;
                this.itsSnapshotSession.ItsSiteName = string.Empty;
                this.itsSnapshotSession.ItsSiteVisitId = null;
                return;
            }

            this.itsSnapshotSession.ItsSiteId = ItsCurrentSite.ItsSiteId;
            this.itsSnapshotSession.ItsSiteName = ItsCurrentSite.ItsSiteName;
            // Clearing the visit id means the next upload is not tied to an earlier visit. A visit
            // id is only set again from a successful send.
            this.itsSnapshotSession.ItsSiteVisitId = null;
            this.ItsBestBandwidth = ItsCurrentSite.ItsBestBandwidth;
            this.itsBssidSsidPairs = new Dictionary<ulong, string>();

            // If the new site has no activities, the previous value is kept.
            if (siteInfo.ItsUserNetworkActivities != null)
            {
                this.ItsUserNetworkActivities = siteInfo.ItsUserNetworkActivities;
            }
		}

        /// <summary>
        /// Resets the access points seen and listens for wifi data again.
        /// </summary>
        /// <param name="finalize">Whether the site is being finalized.</param>
        public void ResetSite(bool finalize)
        {
            // The current subscription is removed first, so resubscribing never leaves two
            // handlers filling the pairs.
            UnHookEvents();
            itsBssidSsidPairs = new Dictionary<ulong, string>();
            SubscribeCollectWifiDataTask();
        }

        /// <summary>
        /// Collects wif data task.
        /// </summary>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        private async void CollectWifiDataTask(WifiTableRowListEventArgs args)
        {
            if (args.ItsWifiTableData.ItsRadioRows.Count > 0)
            {
                foreach (var wifiTableRadioRow in args.ItsWifiTableData.ItsRadioRows)
                {
                    foreach (var accessPoint in wifiTableRadioRow.ItsGroupApList)
                    {
                        // Writing through the indexer lets a BSSID seen again overwrite its SSID,
                        // so the last one wins. Add would throw on the repeat.
                        this.itsBssidSsidPairs[accessPoint.ItsBssid.ItsUlongValue] = accessPoint.ItsSsid;
                    }
                }

                // Only the first batch that has rows fills the pairs and triggers the site info
                // request, because the handler unsubscribes itself. ResetSite subscribes again to
                // repeat this.
                if (itsSubscriptionToken != null)
                {
                    this.itsEventAggregator.GetEvent<WifiDataAvailableEvent>().Unsubscribe(itsSubscriptionToken);
                    itsSubscriptionToken = null;
                }

                await SendSnapshotSiteInfoAsync();
            }
        }

        /// <summary>
        /// Sends the request snapshot site information.
        /// </summary>
        /// <returns></returns>
        private async Task SendSnapshotSiteInfoAsync()
        {
            List<SiteInfo> siteInfoList = null;
            RestResponse response;

            try
            {
                // With ConfigureAwait(false), the rest of this method runs on a thread pool
                // thread. PreviousSiteInfoAvailableEvent is therefore published from there, and
                // subscribers that touch the UI must ask for the UI thread.
                response = await itsWebRequester.SendSiteInfoRequestAsync(itsCurrentUser.ItsLambdaPayload,
                    this.itsSnapshotSession.ItsTeamId, GetSelectedSiteIdInBase64(), CancellationToken.None).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                Trace.TraceInformation("Done waiting for the first site info request to complete.");
                return;
            }

            if (response.StatusCode == HttpStatusCode.OK)
            {
                // Success! We got the info, so let's update what we know. 
                try
                {
                    var siteInfoResponseData = JsonConvert.DeserializeObject<SiteInfoResponse>(response.Content).ItsData;
                    siteInfoList = siteInfoResponseData.ItsSiteInfoList;
                    itsActiveSitesCount = siteInfoResponseData.ItsActiveSitesCount;
                }
                catch (Exception e)
                {
                    Trace.TraceInformation("Error in site info response: {0}", e.Message);
                    return;
                }
            }
            else if ((int)response.StatusCode == UnprocessableEntityStatusCode)
            {
                // Some server errors are expected.
            }
            else if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
            {
                return;
            }
            else
            {
                if (!itsHasBeenUpdatedFirstTimeFlag)
                {
                    Trace.TraceInformation("Unable to retrieve site snapshot info. Retrying in 60 minutes: {0}.", response.StatusCode);
                    return;
                }

                siteInfoList = new List<SiteInfo>();
                Trace.TraceInformation("Unable to retrieve site snapshot info: {0}.", response.StatusCode);
            }

            itsHasBeenUpdatedFirstTimeFlag = false;
            itsEventAggregator.GetEvent<PreviousSiteInfoAvailableEvent>().Publish(siteInfoList);
        }

        /// <summary>
        /// Sends the snapshots.
        /// </summary>
        /// <returns></returns>
        public async Task<bool> SendSnapshots()
        {
            // The upload is built from a new session created from the shared one. Unsent rooms and
            // seen networks are attached to that new session, and the reply updates the shared
            // one.
            var snapshotSession = new SnapshotSession(CreateSnapshotSession());

            if (!UpdateSnapshotSessionWithRoomsDataToSend(snapshotSession))
            {
                return false;
            }

            return await SendVisitationSessionAsync(snapshotSession);
        }

        /// <summary>
        /// Creates the snapshot session.
        /// </summary>
        /// <returns></returns>
        private SnapshotSession CreateSnapshotSession()
        {
            // This recreates the session and resets the activities if the field was cleared. Site
            // id and name are always refreshed afterwards.
            if (itsSnapshotSession == null)
            {
                itsSnapshotSession = new SnapshotSession(itsCurrentUser.ItsSelectedTeam?.ItsId) { ItsAppVersion = itsClientAppVersion };
                ItsUserNetworkActivities = new UserNetworkActivities();
            }

            SetSessionProperties();

            return itsSnapshotSession;
        }

        /// <summary>
        /// Sets the session properties.
        /// </summary>
        private void SetSessionProperties()
        {
            if (ItsCurrentSite != null)
            {
                itsSnapshotSession.ItsSiteId = ItsCurrentSite.ItsSiteId;
                itsSnapshotSession.ItsSiteName = ItsCurrentSite.ItsSiteName;
                return;
            }
            else
            {
                itsSnapshotSession.ItsSiteId = -1;
            }

            itsSnapshotSession.ItsSiteName = string.Empty;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Gets the un-sent room snapshots and saved them in the session.
        /// </summary>
        /// <returns></returns>
        private bool UpdateSnapshotSessionWithRoomsDataToSend(SnapshotSession aSnapshotSession)
        {
            var roomSnapshots = SetRoomSnapshots();

            // Only snapshots that have not been sent go out. If there are none, nothing is sent
            // and the method returns false.
            aSnapshotSession.ItsRoomSnapshots = roomSnapshots.Where(response => !response.ItsHasBeenSentFlag).ToList();

            // No snapshots to send.
            if (aSnapshotSession.ItsRoomSnapshots.Count == 0)
            {
                return false;
            }

            aSnapshotSession.ItsNetworkTopologyAccessPoints = GetCloudNetworkTopology();
            aSnapshotSession.ItsBssidsSeen = GetBssidSsidPairs();
            aSnapshotSession.ItsClientMetaData = new List<ClientCloudMetaData>();
            // ItsCurrentSite can't be null here. With no site, SetRoomSnapshots returns an empty
            // list and the method has already returned false.
            aSnapshotSession.ItsAddedRooms = ItsCurrentSite.ItsRooms.FindAll(room => room.ItsIsNewRoomFlag == true);
            aSnapshotSession.ItsUserNetworkActivities = ItsUserNetworkActivities;

            return true;
        }

        /// <summary>
        /// Gets the room snapshots to send.
        /// </summary>
        /// <returns></returns>
        private List<RoomSnapshot> SetRoomSnapshots()
        {
            var snapshotsToSend = new List<RoomSnapshot>();

            if (ItsCurrentSite == null)
            {
                return snapshotsToSend;
            }

            foreach (var snapshot in itsRoomSnapshotService.ItsRoomSnapshots)
            {
                // A snapshot is sent only if its room id belongs to the current site. Snapshots
                // for other rooms are skipped.
                foreach (var room in ItsCurrentSite.ItsRooms)
                {
                    if (room.ItsId == snapshot.ItsRoomId)
                    {
                        snapshotsToSend.Add(snapshot);
                    }
                }
            }

            return snapshotsToSend;
        }

        /// <summary>
        /// Gets the cloud network topology.
        /// </summary>
        /// <returns></returns>
        private List<NetworkTopologyAccessPoint> GetCloudNetworkTopology()
        {
            var cloudNetworkTopologyAps = new List<NetworkTopologyAccessPoint>();

            foreach (var radioGroup in itsNetworkDataProvider.GetAllRadioGroups())
            {
                // The loop stops at the first entry that is not a RadioGroup, and any groups after
                // it are left out of the topology.
                if (!(radioGroup is RadioGroup))
                {
                    break;
                }

                var accessPoint = new NetworkTopologyAccessPoint
                {
                    ItsAlias = radioGroup.ItsAlias,
                    ItsVendor = radioGroup.ItsVendorString,
                    ItsRadios = new List<NetworkTopologyRadio>()
                };

                accessPoint.ItsRadios.Add(new NetworkTopologyRadio(radioGroup as RadioGroup));

                cloudNetworkTopologyAps.Add(accessPoint);
            }

            return cloudNetworkTopologyAps;
        }

        /// <summary>
        /// Gets the BSSID SSID pairs.
        /// </summary>
        /// <returns></returns>
        private Dictionary<ulong, string> GetBssidSsidPairs()
        {
            // This is built from the data provider's current radio group members, not from the
            // pairs gathered by CollectWifiDataTask.
            var bssidSsidPairs = new Dictionary<ulong, string>();

            foreach (var aRadioGroup in itsNetworkDataProvider.GetAllRadioGroups())
            {
                foreach (IAccessPoint aAccessPoint in aRadioGroup.ItsMembers)
                {
                    var bssid = aAccessPoint.ItsBssid.ItsUlongValue;

                    // A null or empty SSID is stored as an empty string, so every key has a
                    // non-null value.
                    if (string.IsNullOrEmpty(aAccessPoint.ItsSsid))
                    {
                        bssidSsidPairs[bssid] = string.Empty;
                        continue;
                    }

                    bssidSsidPairs[bssid] = aAccessPoint.ItsSsid;
                }
            }
            return bssidSsidPairs;
        }

        /// <summary>
        /// Sends the visitation session.
        /// </summary>
        /// <param name="aSnapshotSession">Room visitation session.</param>
        /// <returns></returns>
        private async Task<bool> SendVisitationSessionAsync(SnapshotSession aSnapshotSession)
        {
			string jsonSnapshotSession = JsonConvert.SerializeObject(aSnapshotSession);
            RestResponse response;

			try
			{
                response = await itsWebRequester.SendSessionAsync(itsCurrentUser.ItsLambdaPayload, 
                    aSnapshotSession.ItsTeamId, jsonSnapshotSession, CancellationToken.None).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                Trace.TraceInformation("Send Session Request was cancelled.");
                return false;
            }

            // Only 201 Created counts as success. Any other status returns false, and every
            // snapshot in the batch stays unsent.
            if (response.StatusCode != HttpStatusCode.Created)
            {
                return false;
            }

            // Success! We sent some new data, so let's update what we know.
            try
            {
                var sendSiteSnapshotResponse = JsonConvert.DeserializeObject<SendSiteSnapshotResponse>(response.Content)?.ItsData;
                if (sendSiteSnapshotResponse == null)
                {
                    return false;
                }

                // Access the site visit id.
				itsSnapshotSession.ItsSiteId = sendSiteSnapshotResponse.ItsSiteId;
                itsSnapshotSession.ItsSiteVisitId = sendSiteSnapshotResponse.ItsSiteVisitId;

                // The server's site id is written to both the session and the current site, so the
                // next upload refers to the same site.
                ItsCurrentSite.ItsSiteId = itsSnapshotSession.ItsSiteId;
                ItsCurrentSite.ItsHasBeenSentFlag = true;

                foreach (var snapshot in aSnapshotSession.ItsRoomSnapshots)
                {
                    // Server room visits are matched to local snapshots by timestamp alone. A
                    // snapshot with no matching visit keeps its unsent flag and goes out again on
                    // the next send.
                    RoomVisitResponse room = sendSiteSnapshotResponse.ItsRoomVisitResponses?.FirstOrDefault(visit => visit.ItsTimestamp == snapshot.ItsTimestamp);
                    if (room != null)
                    {
                        // RoomSnapshot must be a class, since its field is set through the foreach
                        // variable. The flag therefore lands on the same objects held by the room
                        // snapshot service, and the unsent filter in
                        // UpdateSnapshotSessionWithRoomsDataToSend skips them from then on.
                        snapshot.ItsHasBeenSentFlag = true;
                        snapshot.ItsRoomVisitId = room.ItsId;
                        // A negative room id marks a room made locally that the server has not yet
                        // numbered. The server's id is cast to int and written back, so later
                        // snapshots for that room match it.
                        if (snapshot.ItsRoomId < 0)
                        {
                            Room newRoom = ItsCurrentSite.ItsRooms.FirstOrDefault(r => r.ItsId == snapshot.ItsRoomId);
                            if (newRoom != null)
                            {
                                newRoom.ItsId = (int)room.ItsRoomId;
                            }
                        }
                    }
                }

                if (sendSiteSnapshotResponse.ItsBestBandwidth != null)
                {
                    // We got the recommended scan time, so update our record.
                    ItsBestBandwidth = sendSiteSnapshotResponse.ItsBestBandwidth;
                }

                // The server's minimum bandwidth is only taken when the local activities exist and
                // have none set, so a local value is never overwritten.
                if (sendSiteSnapshotResponse.ItsUserNetworkActivities != null && ItsUserNetworkActivities != null)
                {
                    if (ItsUserNetworkActivities?.ItsMinimumBandwidth == null)
                    {
                        ItsUserNetworkActivities.ItsMinimumBandwidth = sendSiteSnapshotResponse.ItsUserNetworkActivities.ItsMinimumBandwidth;
                    }
                }
            }
            catch (JsonReaderException)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sets the timer.
        /// </summary>
        private void SetTimer()
        {
			TimeSpan collectionFrequenceyInMinutes = TimeSpan.FromMinutes(10);

            // Create a timer with a ten minute interval.
            itsTimer = new Timer(collectionFrequenceyInMinutes.TotalMilliseconds);
            itsTimer.Elapsed += SnapshotSessionTimer;

            // Have the timer fire repeatedly (true is repeating, false is one shot).
            itsTimer.AutoReset = true;

            // Start the timer.
            itsTimer.Start();
        }

        /// <summary>
        /// Sends the unsent snapshots to the cloud.
        /// </summary>
        /// <returns></returns>
        private async void SnapshotSessionTimer(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread pool thread, so this send runs there too.
            await SendSnapshots().ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the site identifier in base64.
        /// </summary>
        /// <returns></returns>
        private string GetSelectedSiteIdInBase64()
        {
            // The seen BSSIDs are joined in dictionary order, then UTF-8 encoded and base64
            // encoded. For example, keys 1 and 2 give "1,2", which becomes "MSwy".
            string idString = String.Join(",", itsBssidSsidPairs.Keys);
            return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(idString));
        }

        /// <summary>
        /// Gets the snapshot entitlement.
        /// </summary>
        /// <returns>Snapshot entitlement.</returns>
        private SnapshotEntitlement GetSnapShotEntitlement()
        {
            User user = this.itsCurrentUser;
            if (user != null)
            {
                Team team = user.ItsSelectedTeam;
                Subscription subscription = team?.ItsSubscription;
                var entitlements = subscription?.ItsEntitlements;
                if (entitlements?.ItsSnapShotEntitlement != null)
                {
                    return entitlements.ItsSnapShotEntitlement;
                }
            }

            return null;
        }

        /// <summary>
		/// Sets the maximums.
		/// </summary>
        private void SetMaximums()
        {
            // try entitlement first
            SnapshotEntitlement result = GetSnapShotEntitlement();
            // Without an entitlement, the room and site maximums stay 0 and ItsUnlimited stays
            // false.
            if (result != null)
            {
                ItsMaxRoomsPerSite = result.ItsMaxRoom;
                ItsUnlimited = result.ItsUnlimited;
                itsMaxSitesFlag = result.ItsMaxSite;
            }
        }

        /// <summary>
        /// Stops the timer.
        /// </summary>
        private void StopTimer()
        {
            // Stop it, Dude!
            if (itsTimer == null)
            {
                return;
            }

            // The handler is detached before Stop, so a later Start would not resume uploads.
            itsTimer.Elapsed -= SnapshotSessionTimer;
            itsTimer.Stop();
        }

        #endregion Private Methods

        #region IDisposable

        /// <summary>
        /// Used by DisposeClass
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

		/// <summary>
		/// Finalize the object
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (itsDisposedFlag)
			{
				return;
			}

			// Events are unhooked before the timer stops. After this, no new Wi-Fi data starts a
			// site info request and no tick starts a send.
			if (disposing)
			{
                // get rid of event tokens
                UnHookEvents();
                // Free other state (managed objects).
                StopTimer();
            }

            // Setting the flag makes any later Dispose call return at once.
            itsDisposedFlag = true;
        }

        #endregion IDisposable
    }
}
