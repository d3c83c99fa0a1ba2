/*
 * Declares an event type carrying a bool payload, adding nothing to BaseEvent.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Tonic.Common.Events
{
	public class WiSpyDeviceStateChangedEvent : BaseEvent<bool>
	{
	}
}
