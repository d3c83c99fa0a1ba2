using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.WiFiAnalytics.Events
{
    // Save Pcap
    public class PcapSaveProgressEvent : BaseEvent<double> { }

    // Open recorded data
    public class PcapOpenProgressEvent : BaseEvent<double> { }

    // Processing recorded data
    public class ScanProcessingProgressEvent : BaseEvent<double> { }

    /// <summary>
    /// Signals completion with plain EventArgs, not a progress value like the events above.
    /// </summary>
    public class AllScansProcessedEvent : BaseEvent<EventArgs> { }

}
