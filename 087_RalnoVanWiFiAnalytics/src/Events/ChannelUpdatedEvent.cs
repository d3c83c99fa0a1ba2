/*
 * Declares an event type whose payload is a ChannelDetails.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFiAnalytics.Events
{
    public class ChannelUpdatedEvent : BaseEvent<ChannelDetails> { }
}
