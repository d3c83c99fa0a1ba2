/*
 * Declares an event class that closes BaseEvent over TimeSpan and adds no members.
 */
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Model.Events
{
	public class TimeSpanAlteredEvent : BaseEvent<TimeSpan> { }
}
