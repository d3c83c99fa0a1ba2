namespace RalnoVan.Inssider.Events
{
    using System;
    using Infrastructure.Events;

    /// <summary>
    /// Raised when channel spectrum utilization is available
    /// </summary>
    public class ChannelSpectrumUtilizationAvailableEvent : BaseEvent<EventArgs> { }
}
