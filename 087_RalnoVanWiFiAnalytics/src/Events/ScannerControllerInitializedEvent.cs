using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFiAnalytics.Events
{
    public class ScannerControllerInitializedEvent : BaseEvent<EventArgs> { }
}
