using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Filters
{
    /// <summary>
    /// Event. Updates the current list of 802.11 MAC addresses.
    /// </summary>
    public class CurrentMacAddressListUpdatedEvent : BaseEvent<List<string>>
    {
    }
}
