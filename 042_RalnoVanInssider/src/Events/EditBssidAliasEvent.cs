/*
 * Event class with an IBssidDetails payload, kept as its own type apart from the highlight event,
 * with every member inherited from BaseEvent.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Inssider.Events
{
    public class EditBssidAliasEvent : BaseEvent<IBssidDetails> { }
}
