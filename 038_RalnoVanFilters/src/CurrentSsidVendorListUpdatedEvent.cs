using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Filters
{
    /// <summary>
    /// Event. Updates the current list of SSID Strings.
    /// </summary>
    public class CurrentSsidVendorListUpdatedEvent : BaseEvent<List<string>>
    {
    }
}
