using RalnoVan.Infrastructure.Events;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.Provisioning.Events
{
    /// <summary>
    /// The notices of one answer of the web service, for the bottom notification to queue and show.
    /// </summary>
    public class ToastReceivedEvent : BaseEvent<WebToastResponse>
    {
    }
}
