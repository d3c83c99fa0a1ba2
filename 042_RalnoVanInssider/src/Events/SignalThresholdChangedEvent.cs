namespace RalnoVan.Inssider.Events
{
    using Infrastructure.Events;

    /// <summary>
    /// Raised when a threshold changes
    /// </summary>
    public class SignalThresholdChangedEvent : BaseEvent<int> { }
}
