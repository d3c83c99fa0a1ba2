/*
 * Event class with a string payload and an empty body, so every member comes from BaseEvent.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    public class UpdatedVersionEvent : BaseEvent<string> { }
}
