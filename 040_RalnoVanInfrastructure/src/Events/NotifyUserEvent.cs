using RalnoVan.Diagnostics;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>
    /// A message for the user, such as a store that could not write.
    /// </summary>
    public class NotifyUserEvent : BaseEvent<ErrorMessageEventArgs> { }
}
