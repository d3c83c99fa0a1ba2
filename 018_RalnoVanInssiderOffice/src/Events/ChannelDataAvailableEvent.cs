using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;

namespace RalnoVan.Inssider.Office.Events
{
    /// <summary>
    /// Event that carries the channels worked out from the latest scan, for the channel tables and
    /// the channel summary.
    /// </summary>
    public class ChannelDataAvailableEvent : BaseEvent<IList<NetworkChannel>> { }
}
