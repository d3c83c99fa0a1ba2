/*
 * Event class typed by plain System.EventArgs, like StartPcapRequestEvent, that adds only a
 * parameterless constructor.
 */
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Inssider.Events
{
    public class StopPcapRequestEvent : BaseEvent<EventArgs>
    {
        public StopPcapRequestEvent()
            : base()
        {
        }
    }
}
