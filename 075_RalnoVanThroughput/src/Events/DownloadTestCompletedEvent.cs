/*
 * Aggregator event carrying the server's final download speed with progress 100.
 */
using RalnoVan.Infrastructure.Events;

using RalnoVan.Throughput.Models;

namespace RalnoVan.Throughput.Events
{
    public class DownloadTestCompletedEvent : BaseEvent<DownloadTestEventArgs> { }
}
