/*
 * Exported to MEF as IRoomSnapshotService, this service holds a list of room snapshots alongside
 * an event aggregator, WiFi collections, a site topology service and a lazily imported logger. A
 * lock object and a processing flag are kept next to the list.
 */
namespace RalnoVan.Inssider.Cloud.Services
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Composition;

  using RalnoVan.Infrastructure.Events;
  using RalnoVan.Inssider.Cloud.Events;
  using RalnoVan.Inssider.Cloud.Interfaces;
  using RalnoVan.Inssider.Cloud.Models;
  using RalnoVan.UnilyticsLogger.Interfaces;
  using RalnoVan.WiFi.Core.Events;
  using RalnoVan.WiFi.Core.Interfaces;
  using RalnoVan.WiFiAnalytics.Interfaces;
  using RalnoVan.WiFiAnalytics.Models;
  using RalnoVan.WiFiAnalytics.Util;

  [Export(typeof(IRoomSnapshotService))]
  public class RoomSnapshotService : IRoomSnapshotService
  {
    private readonly IEventAggregator itsEventAggregator;
    private readonly IWiFiCollections itsWiFiCollections;

    /// <summary>
    /// This import is internal rather than private, so code in the same assembly can read or
    /// replace it.
    /// </summary>
    [Import]
    internal Lazy<IUnilyticsLogger> unilyticsLogger;

    private readonly ISiteTopologyService itsSiteTopologyService;

    private List<RoomSnapshot> itsRoomSnapshots;
    /// <summary>
    /// Readonly, so every lock taken on it uses the same instance for the object's whole life.
    /// </summary>
    private readonly Object itsRoomSnapshotProcessingLock;
    private bool itsRoomSnapshotProcessingFlag;

    /// <summary>
    /// Gets the room snapshots list.
    /// </summary>
    public List<RoomSnapshot> ItsRoomSnapshots { get; }
  }
}
