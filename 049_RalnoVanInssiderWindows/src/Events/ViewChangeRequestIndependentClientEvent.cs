using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Inssider.Windows.Events
{
    /// <summary>
    /// Event for when to change the Tonic view to a view independent of the current client
    /// </summary>
    public class ViewChangeRequestIndependentClientEvent : BaseEvent<IClientDetails>
    {
    }
}
