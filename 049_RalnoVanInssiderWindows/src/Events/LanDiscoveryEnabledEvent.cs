using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Events
{
    /// <summary>
    /// Event to indicate whether local area discovery (Device Details) is requested to be enabled or not
    /// as to convey this information to objects that manage that state
    /// </summary>
    public class LanDiscoveryEnabledEvent : BaseEvent<bool>
    {
        
    }
}
