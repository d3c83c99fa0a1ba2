using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// Told when a licence has been registered, so the program can take on the licensed edition.
    /// </summary>
    public static class LicenseRegisteredEvent
    {
        public class EventAnnouncement : BaseEvent<EventArgs>
        {
        }
    }
}
