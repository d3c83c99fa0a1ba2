using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class ThresholdDownEvent : BaseEvent<EventArgs> { }
}
