/*
 * Declares an event type with plain EventArgs that adds nothing to its base class.
 */
using System;

namespace RalnoVan.WiFi.Core.Events
{
    public class AdapterPacketReceiveTimeoutEvent : RalnoVan.Infrastructure.Events.BaseEvent<EventArgs>
    {
        public AdapterPacketReceiveTimeoutEvent()
        {
        }
    }
}
