using RalnoVan.Controller;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class DatabaseStateChangeEvent : BaseEvent<AlterMessageTextEventArgs> { }
}
