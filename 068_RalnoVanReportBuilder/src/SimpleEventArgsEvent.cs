/*
 * Sealed, assembly-internal event class typed on plain EventArgs, declared outside any namespace.
 */
using System;
using RalnoVan.Infrastructure.Events;

internal sealed class SimpleEventArgsEvent : BaseEvent<EventArgs> { }
