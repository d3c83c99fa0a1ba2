using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Tonic.Common.Events
{
    public class ClearSweepDataRequestEvent : BaseEvent<EventArgs> { }
}
