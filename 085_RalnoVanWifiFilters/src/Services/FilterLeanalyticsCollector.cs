/*
 * Holds the state for collecting filter usage: an analytics session, a flag per network filter
 * type, and a collecting switch.
 */
using System.Collections.Generic;

namespace RalnoVan.Wifi.Filters.Services
{
    public class FilterLeanalyticsCollector
    {
        private readonly RalnoVan.Leanalytics.Interfaces.ISession session;

        /// <summary>
        /// Keyed by filter type, so each type has at most one flag.
        /// </summary>
        private readonly Dictionary<Controllers.NetworkFilterType, bool> filterUsage = new Dictionary<Controllers.NetworkFilterType, bool>();

        private bool isCollecting = false;
    }
}
