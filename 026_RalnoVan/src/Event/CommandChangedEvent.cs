using RalnoVan.Infrastructure.Events;
using RalnoVan.View;

namespace RalnoVan.Event
{
    public class CommandChangedEvent : BaseEvent<CommandChangedEventArgs> { }
}
