using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Events
{
    /// <summary>
    /// Event to indicate dark mode toggling
    /// </summary>
    public class DarkModeEvent : BaseEvent<bool>
    { }
}
