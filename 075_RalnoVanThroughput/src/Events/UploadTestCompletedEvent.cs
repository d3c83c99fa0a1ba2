/*
 * Aggregator event type whose payload carries an upload speed and progress value.
 */
using RalnoVan.Infrastructure.Events;

using RalnoVan.Throughput.Models;

namespace RalnoVan.Throughput.Events
{
    public class UploadTestCompletedEvent : BaseEvent<UploadTestEventArgs> { }
}
