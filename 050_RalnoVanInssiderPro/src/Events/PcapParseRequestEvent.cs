using RalnoVan.Infrastructure.Events;

namespace RalnoVan.InssiderPro.Events
{
    public class PcapParseRequestEvent : BaseEvent<string> { }
}
