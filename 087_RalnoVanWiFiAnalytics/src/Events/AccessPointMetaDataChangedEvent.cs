/*
 * Declares an event type whose payload is an IBssidDetails.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFiAnalytics.Events
{
    public class AccessPointMetaDataChangedEvent : BaseEvent<IBssidDetails> { }
}
