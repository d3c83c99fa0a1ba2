/*
 * Declares a memberless event type carrying plain EventArgs, so no data.
 */
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Tonic.Common.Events
{
    public class PacketAdapterTimeoutEvent : BaseEvent<EventArgs>
    {
    }
}
