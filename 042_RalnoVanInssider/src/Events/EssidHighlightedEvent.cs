/*
 * Event class with an IEssidDetails payload and an empty body, so every member comes from
 * BaseEvent.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Inssider.Events
{
    public class EssidHighlightedEvent : BaseEvent<IEssidDetails> { }
}
