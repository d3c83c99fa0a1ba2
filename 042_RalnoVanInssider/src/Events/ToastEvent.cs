/*
 * Event class typed by NotificationEventArgs, like BottomNotificationEvent, that adds only a
 * constructor.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    public class ToastEvent : BaseEvent<NotificationEventArgs>
    {
        public ToastEvent()
            : base()
        {
        }
    }
}
