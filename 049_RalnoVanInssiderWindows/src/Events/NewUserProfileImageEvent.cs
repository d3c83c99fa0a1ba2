/*
 * Declares an event type carrying a string payload, adding nothing to BaseEvent.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Events
{
    public class NewUserProfileImageEvent : BaseEvent<string>
    {
    }
}
