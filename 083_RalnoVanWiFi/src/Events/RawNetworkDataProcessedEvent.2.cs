/*
 * Declares an empty event class that uses plain EventArgs as its argument type.
 */
using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFi.Events
{
	public class RawNetworkDataProcessedEvent : BaseEvent<EventArgs>
	{
	}
}
