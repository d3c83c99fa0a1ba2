/*
 * Aggregator event for download failure; DownloadTest publishes it with null arguments.
 */
using System;
using RalnoVan.Infrastructure.Events;

using RalnoVan.Throughput.Models;

namespace RalnoVan.Throughput.Events
{
    public class DownloadTestFailedEvent : BaseEvent<EventArgs> { }
}
