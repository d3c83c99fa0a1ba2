using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    /// <summary>
    /// The payload is the current search text.
    /// </summary>
    public class SearchUpdatedEvent : BaseEvent<string> { }
}
