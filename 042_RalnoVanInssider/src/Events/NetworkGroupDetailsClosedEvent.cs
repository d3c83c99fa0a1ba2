/*
 * Event type with a plain EventArgs payload; it adds nothing to BaseEvent.
 */
using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    public class NetworkGroupDetailsClosedEvent : BaseEvent<EventArgs>
    { }
}
