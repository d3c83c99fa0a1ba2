/*
 * Declares an event type with a plain EventArgs payload and no members.
 */
using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Local.WiSpy.Events
{
    public class ChannelSpectrumUtilizationAvailableEvent : BaseEvent<EventArgs>
    {

    }
}
