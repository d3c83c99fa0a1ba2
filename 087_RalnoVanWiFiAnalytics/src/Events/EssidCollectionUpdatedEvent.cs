using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFiAnalytics.Events
{
    public class EssidCollectionUpdatedEvent : BaseEvent<ICollection<IEssidDetails>> { }
}
