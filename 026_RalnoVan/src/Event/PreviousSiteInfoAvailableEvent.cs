using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.Cloud.Models;

namespace RalnoVan.Event
{
    /// <summary>
    /// Carries the sites the server knows for the team, as one list (published by
    /// Services.SnapshotSessionService).
    /// </summary>
    public class PreviousSiteInfoAvailableEvent : BaseEvent<List<SiteInfo>> { }
}
