using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.ReportBuilder.Event
{
    public class BlockUpdatedEvent : BaseEvent<EventArgs> { }
}
