using RalnoVan.Infrastructure.Events;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.Provisioning.Events
{
    /// <summary>
    /// Published with the user after it was signed in again or refreshed.
    /// </summary>
    public class RefreshUserEvent : BaseEvent<User> { }
}
