/*
 * Event class typed by NotificationEventArgs, the same argument ToastEvent uses; it adds only a
 * constructor.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    public class BottomNotificationEvent : BaseEvent<NotificationEventArgs>
    {
        public BottomNotificationEvent()
            : base()
        {
        }
    }
}
