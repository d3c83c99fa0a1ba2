/*
 * Defines an event type that specializes BaseEvent for a list of SiteInfo.
 */
using System.Collections.Generic;

using RalnoVan.Cloud.Models;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Cloud.Events
{
    public class PreviousSiteInfoAvailableEvent : BaseEvent<List<SiteInfo>>
    {
    }
}
