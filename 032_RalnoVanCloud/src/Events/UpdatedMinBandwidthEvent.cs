/*
 * Defines an event type that specializes BaseEvent for Bandwidth, which the alias takes from the
 * Inssider cloud models.
 */
using RalnoVan.Cloud.Models;
using Bandwidth = RalnoVan.Inssider.Cloud.Models.Bandwidth;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Cloud.Events
{
    public class UpdatedMinBandwidthEvent : BaseEvent<Bandwidth>
    {
    }
}
