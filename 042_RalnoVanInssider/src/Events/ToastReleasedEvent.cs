namespace RalnoVan.Inssider.Events
{
    using Infrastructure.Events;

    /// <summary>
    /// Event raised when a toast is released
    /// </summary>
    public class ToastReleasedEvent : BaseEvent<bool>
    {
    } 
}
