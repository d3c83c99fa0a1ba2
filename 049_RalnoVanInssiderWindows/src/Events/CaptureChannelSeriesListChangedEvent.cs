/*
 * Declares an event type carrying an EventArgs payload, adding nothing to BaseEvent.
 */
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Inssider.Windows.Events
{
    public class CaptureChannelSeriesListChangedEvent : BaseEvent<EventArgs>
    {
    }
}
