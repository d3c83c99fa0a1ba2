using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Event
{
    public class RecordingLinkClickedEvent : BaseEvent<string> { }
}
