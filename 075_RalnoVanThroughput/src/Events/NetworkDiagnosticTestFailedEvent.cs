/*
 * Aggregator event for an overall test failure, with a plain EventArgs payload.
 */
using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Throughput.Events
{
    public class NetworkDiagnosticTestFailedEvent : BaseEvent<EventArgs> { } 
}
