/*
 * Exported to MEF as ISessionService, this service holds the state of a cloud session: the current
 * site and user, limits on sites and rooms, the Session model, counters for cached, posted and
 * failed room snapshots, and event subscription tokens. It works with a room snapshot service, a
 * session cache, a web requester, and the topology translation and client metadata services. It
 * also keeps a System.Timers timer and a lock object. Because it implements IDisposable, its owner
 * is expected to dispose it.
 */
namespace RalnoVan.Inssider.Cloud.Services
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using System.Linq;
  using System.Threading;
  using System.Timers;

  using RalnoVan.Infrastructure.Events;
  using RalnoVan.Inssider.Cloud.Events;
  using RalnoVan.Inssider.Cloud.Interfaces;
  using RalnoVan.Inssider.Cloud.Models;
  using RalnoVan.Provisioning.Models;
  using RalnoVan.WiFi.Core.Events;
  using RalnoVan.WiFi.Core.Interfaces;
  using RalnoVan.WiFiAnalytics.Models;

  using Newtonsoft.Json;
  using Newtonsoft.Json.Converters;
  using Newtonsoft.Json.Linq;

  using RestSharp;

  [Export(typeof(ISessionService))]
  public class SessionService : ISessionService, IDisposable
  {
    /// <summary>
    /// These are get-only auto-properties, so only a constructor can assign ItsSiteName and
    /// ItsSiteId.
    /// </summary>
    public string ItsSiteName { get; }
    public long? ItsSiteId { get; }

    public SiteInfo ItsCurrentSite { get; set; }

    public bool ItsUnlimited { get; private set; }

    /// <summary>
    /// The max number of rooms allowed per site for the current user
    /// </summary>
    public int ItsMaxRoomsPerSite { get; private set; }
    
    /// <summary>
    /// Property to determine if the user has reached their max sites allowed
    /// This will determine if they can add a new site or not
    /// </summary>
    public bool ItsHasReachedMaxSitesFlag { get; }

    /// <summary>
    /// MEF fills this field import after the constructor returns, so it is still null inside the
    /// constructor.
    /// </summary>
    [Import]
    private ScanningStateModel itsScanningStateModel;


    public string ItsAppVersion { get; set; }

    /// <summary>
    /// Network Activities from the last survey for the Export Card
    /// </summary>
    public UserNetworkActivities ItsUserNetworkActivities { get; private set; }

    public Bandwidth ItsBestBandwidth { get; private set; }

    /// <summary>
    /// Protected, so subclasses can read and replace the session directly.
    /// </summary>
    protected Session _session;

    #region Private Members

    private readonly IRoomSnapshotService itsRoomSnapshotService;
    private ISessionCacheService itsSessionCache;
    private readonly IWebRequester itsWebRequester;
    private User itsCurrentUser;
    private readonly IEventAggregator itsEventAggregator;
    private readonly INetworkTopologyTranslationService itsNetworkTopologyTranslationService;
    private readonly IClientMetaDataCloudService itsClientMetaDataCloudService;
    private SubscriptionToken _siteResetInProgressToken;
    private SubscriptionToken _siteInfoGathered;
    private Dictionary<ulong, string> itsBssidSignatures;
    private readonly object itsClientLock;

    protected bool _siteResetInProgressFlag;
    private bool itsRespondingToNewBssideEvents;
    protected bool _toastAfterSiteInfoDataGatheredFlag;
    private int itsCachedRoomSnapshots;
    private int itsPostedRoomSnapshots;
    private int itsPostedRoomSnapshotErrors;
    private bool itsCachedSessionIsWaitingToSend;
    private string itsProfilesPath;
    private int ItsCacheSendCancelMinutes;
    /// <summary>
    /// The type is fully qualified because System.Threading and System.Timers are both imported and
    /// each declares a Timer type, so the bare name would be ambiguous.
    /// </summary>
    private System.Timers.Timer itsTimer;
    private SiteInfo currentSiteInfo;
    private bool itsUpdateClientReceived;
    private int updateClientAttempts;
    #endregion

    #region Public Properties

    #endregion

    #region Private Properties

    private UserNetworkActivities itsLatestUserNetworkActivites;
    private Bandwidth bestBandwidth;

    #endregion
  }
}
