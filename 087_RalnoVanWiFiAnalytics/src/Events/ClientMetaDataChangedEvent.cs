/*
 * Declares two separate event types that both carry ClientMetaData, so subscribers can tell them
 * apart.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.WiFiAnalytics.Events
{
    public class ClientMetaDataChangedEvent : BaseEvent<ClientMetaData> { }

    public class ClientDetailsEvent : BaseEvent<ClientMetaData> { }
}
