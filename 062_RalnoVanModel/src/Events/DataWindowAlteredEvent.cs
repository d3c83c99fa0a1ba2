/*
 * Declares an event class that closes BaseEvent over DataWindowAlteredEventArgs and adds no
 * members.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Model.Events
{
	public class DataWindowAlteredEvent: BaseEvent<DataWindowAlteredEventArgs> { }
}
