using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Events
{
    /// <summary>
    /// Event to indicate the change in window scaling.
    /// </summary>
    public class WindowScalingEvent : BaseEvent<float>
    {
    }
}
