/*
 * Aggregator event carrying measured download speed and elapsed progress percentage.
 */
using RalnoVan.Infrastructure.Events;

using RalnoVan.Throughput.Models;

namespace RalnoVan.Throughput.Events
{
    public class DownloadTestProgressEvent : BaseEvent<DownloadTestEventArgs> { }
}
