/*
 * Aggregator event type carrying an intermediate upload speed and progress value.
 */
using RalnoVan.Infrastructure.Events;

using RalnoVan.Throughput.Models;

namespace RalnoVan.Throughput.Events
{
    public class UploadTestProgressEvent : BaseEvent<UploadTestEventArgs> { }
}
