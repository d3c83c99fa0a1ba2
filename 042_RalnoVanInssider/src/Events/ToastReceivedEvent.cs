using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Events
{
    public class ToastReceivedEvent : BaseEvent<NotificationEventArgs> { }
}
