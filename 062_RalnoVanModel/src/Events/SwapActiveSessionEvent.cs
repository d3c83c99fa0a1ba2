/*
 * Declares an event class that closes BaseEvent over plain EventArgs and adds no members.
 */
using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Model.Events
{
	public class SwapActiveSessionEvent : BaseEvent<EventArgs> { }
}
