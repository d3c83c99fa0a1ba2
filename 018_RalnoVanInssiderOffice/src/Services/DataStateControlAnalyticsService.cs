using RalnoVan.Infrastructure.Events;
using RalnoVan.Leanalytics.Interfaces;
using System;
using System.ComponentModel.Composition;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// Service for logging analytics related to the DataStateControl.
    /// </summary>
    [Export]
    public class DataStateControlAnalyticsService
    {
        /// <summary>
        /// String that denotes the event of clearing networks.
        /// </summary>
        private const String itsClearDataEvent = "clear-data";

        /// <summary>
        /// Event aggregator.
        /// </summary>
        private readonly IEventAggregator itsEventAggregator = null;

        /// <summary>
        /// Leanalytics logger to use.
        /// </summary>
        private readonly ILeanalyticsLogger itsLeanalyticsLogger = null;
        
        /// <summary>
        /// Whether this has been loaded
        /// </summary>
	    private bool itsIsLoaded = false;
    }
}
