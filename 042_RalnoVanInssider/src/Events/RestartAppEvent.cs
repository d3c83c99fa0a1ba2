namespace RalnoVan.Inssider.Events
{
    using Infrastructure.Events;

    /// <summary>
    /// Event raised when the app needs to be restarted
    /// </summary>
    public class RestartAppEvent : BaseEvent<bool>
    {
    }
}
