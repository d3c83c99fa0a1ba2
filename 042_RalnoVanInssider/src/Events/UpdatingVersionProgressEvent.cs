/*
 * Event class with an int payload and an empty body, so every member comes from BaseEvent.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    public class UpdatingVersionProgressEvent : BaseEvent<int> { }
}
