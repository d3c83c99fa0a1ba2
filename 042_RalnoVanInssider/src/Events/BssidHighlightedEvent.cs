/*
 * Event class with an IBssidDetails payload and an empty body, so every member comes from
 * BaseEvent.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Inssider.Events
{
    public class BssidHighlightedEvent : BaseEvent<IBssidDetails> { }
}
