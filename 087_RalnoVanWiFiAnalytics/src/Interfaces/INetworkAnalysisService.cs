using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.WiFiAnalytics.Interfaces
{
    /// <summary>
    /// Analyses the starred network and its neighbours into configuration and performance observations.
    /// </summary>
    public interface INetworkAnalysisService
    {
        IEssidDetails ItsStarredNetwork { get; }
        ConcurrentDictionary<string, Observation> ItsConfigurationObservations { get; }
        ConcurrentDictionary<string, Observation> ItsPerformanceObservations { get; }
        List<IBssidDetails> ItsInRange24GhzBssids { get; }
        List<IBssidDetails> ItsInRange5GhzBssids { get; }
        List<IBssidDetails> ItsInRange6GhzBssids { get; }
        int ItsTotal24GhzBssids { get; }
        int ItsTotal5GhzBssids { get; }
        int ItsTotal6GhzBssids { get; }
        bool ItsHasQbssFlag { get; }
        void AddToDismissedObservations(Observation observation);
        void AddToDeletedObservations(Observation observation);
    }
}
