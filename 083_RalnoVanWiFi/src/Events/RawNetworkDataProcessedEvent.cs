/*
 * Declares an event type over BaseEvent with a plain EventArgs payload.
 */
using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFi.Events
{
    public class RawNetworkDataProcessedEvent : BaseEvent<EventArgs> { }
}
