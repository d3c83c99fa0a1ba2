/*
 * Declares an event type that closes the generic BaseEvent over TimeSpan.
 */
using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    /// <summary>
    /// Adds no members, so everything it does comes from BaseEvent&lt;TimeSpan&gt;.
    /// </summary>
    public class TimeFrameUpdatedEvent : BaseEvent<TimeSpan>
    {
    }
}
