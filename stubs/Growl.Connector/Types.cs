// Stand-in for Growl.Connector (not served by any registry here): application, notification type and notification records.
using Growl.CoreLibrary;

namespace Growl.Connector
{
    /// <summary>The application that registers with the connector.</summary>
    public class Application
    {
        public Application(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public Resource Icon { get; set; }
    }

    /// <summary>A kind of notification the application sends, by name and display name.</summary>
    public class NotificationType
    {
        public NotificationType(string name, string displayName)
        {
            Name = name;
            DisplayName = displayName;
        }

        public string Name { get; }

        public string DisplayName { get; }

        public Resource Icon { get; set; }
    }

    /// <summary>One notification: the application, its type name, an id, a title and a text.</summary>
    public class Notification
    {
        public Notification(string applicationName, string notificationName, string id, string title, string text)
        {
            ApplicationName = applicationName;
            Name = notificationName;
            Id = id;
            Title = title;
            Text = text;
        }

        public string ApplicationName { get; }

        public string Name { get; }

        public string Id { get; }

        public string Title { get; }

        public string Text { get; }
    }
}
