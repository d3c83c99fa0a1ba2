/*
 * Exported to MEF under its own type, this service keeps network-change state: the BSSIDs (as
 * 64-bit values) and SSIDs seen last, a flag per set saying whether it was sent, and an event
 * subscription token.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.Inssider.Cloud.Services
{
  using RalnoVan.Infrastructure.Events;
  using RalnoVan.Inssider.Cloud.Events;
  using RalnoVan.Inssider.Cloud.Interfaces;
  using RalnoVan.WiFi.Core.Events;
  using RalnoVan.WiFi.Core.Interfaces;

  [Export]
  public class NetworkChangesService
  {
    private readonly IEventAggregator itsEventAggregator;
    private readonly IWiFiCollections itsWiFiCollections;

    /// <summary>
    /// Lazy defers building the imported logger until Value is first read.
    /// </summary>
    [Import]
    private Lazy<IUnilyticsLogger> itsUnilyticsLogger;

    HashSet<UInt64> itsLastBssidsSeen;
    HashSet<string> itsLastSsidsSeen;
    private bool itsLastBssidsSeenSent;
    private bool itsLastSsidsSeenSent;
    private SubscriptionToken _newSsidFoundToken;
  }
}
