namespace RalnoVan.inSSIDer.Common.Notification
{
    public enum NotificationType
    {
        Debug,
        Info
    }

    /// <summary>
    /// A message for the user from one of the program's parts.
    /// </summary>
    public class InssiderNotification
    {
        public InssiderNotification(string source, string title, string message, NotificationType type)
        {
            Source = source;
            Title = title;
            Message = message;
            Type = type;
        }

        public string Source { get; private set; }
        public string Title { get; private set; }
        public string Message { get; private set; }
        public NotificationType Type { get; private set; }
    }

    /// <summary>
    /// Shows notifications; none is exported here, so the parts that would notify stay quiet.
    /// </summary>
    public interface INotificationHandler
    {
        void Queue(InssiderNotification notification);
    }
}
