using RalnoVan.Enum;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class WifiDisplayModeChangedEvent : BaseEvent<CollectionDisplayModeEnum> { }
}
