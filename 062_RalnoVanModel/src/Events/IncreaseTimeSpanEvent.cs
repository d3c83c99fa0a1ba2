using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Model.Events
{
    public class IncreaseTimeSpanEvent : BaseEvent<EventArgs> { }
}
