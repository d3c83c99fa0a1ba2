using RalnoVan.Infrastructure.Events;
using RalnoVan.View;

namespace RalnoVan.Event
{
    public class PlayerStateChangedEvent : BaseEvent<CommandChangedEventArgs> { }
}
