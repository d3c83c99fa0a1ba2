/*
 * Declares an event class that closes BaseEvent over SessionData and adds no members.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Model.Events
{
	public class SessionDataAvailableEvent : BaseEvent<SessionData> { }
}
