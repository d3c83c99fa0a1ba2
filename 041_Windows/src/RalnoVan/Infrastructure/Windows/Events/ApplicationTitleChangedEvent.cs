using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Infrastructure.Windows.Events
{
    public class ApplicationTitleChangedEvent : BaseEvent<string> { }
}
