using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFiAnalytics.Events
{
    public class ChannelsToScanListUpdatedEvent : BaseEvent<List<Channel>> { }
}
