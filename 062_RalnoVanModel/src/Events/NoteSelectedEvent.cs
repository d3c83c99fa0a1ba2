/*
 * Declares an event class that closes BaseEvent over Note and adds no members.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Model.Events
{
	public class NoteSelectedEvent : BaseEvent<Note> { }
}
