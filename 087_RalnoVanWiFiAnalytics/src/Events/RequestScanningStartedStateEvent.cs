using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFiAnalytics.Events
{
    public class RequestScanningStartedStateEvent : BaseEvent<EventArgs> { }
}
