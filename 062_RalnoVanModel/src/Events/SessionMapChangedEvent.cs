/*
 * Declares an event class that closes BaseEvent over SessionStateContainer and adds no members.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model.Events
{
    public class SessionMapChangedEvent : BaseEvent<SessionStateContainer>
    {
    }
}
