/*
 * Declares a memberless event type whose BaseEvent payload is a TimeSpan.
 */
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Tonic.Common.Events
{
    public class TimeFrameUpdatedEvent : BaseEvent<TimeSpan>
    {
    }
}
