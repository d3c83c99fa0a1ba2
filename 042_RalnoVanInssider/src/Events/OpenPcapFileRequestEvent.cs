using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    public class OpenPcapFileRequestEvent : BaseEvent<string> { }
}
