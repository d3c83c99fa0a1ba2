using RalnoVan.Enum;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class RangeSelectorEvent : BaseEvent<RangeSelectorModeEnum> { }
}
