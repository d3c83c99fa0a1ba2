/*
 * Declares a memberless event type that adds nothing to BaseEvent and carries plain EventArgs.
 */
using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFi.Events
{
    public class RawNetworkDataProcessedEvent : BaseEvent<EventArgs>
    {
    }
}
