/*
 * Aggregator event for a failed upload test, with a plain EventArgs payload.
 */
using System;
using RalnoVan.Infrastructure.Events;

using RalnoVan.Throughput.Models;

namespace RalnoVan.Throughput.Events
{
    public class UploadTestFailedEvent : BaseEvent<EventArgs> { }
}
