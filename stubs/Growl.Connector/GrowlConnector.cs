// Stand-in for Growl.Connector (not served by any registry here): a plain connector that sends nothing anywhere.
namespace Growl.Connector
{
    /// <summary>
    /// Plain stand-in for the connection to a Growl daemon: there is no daemon here, so Register
    /// and Notify accept what they are given and deliver nothing anywhere.
    /// </summary>
    public class GrowlConnector
    {
        public void Register(Application application, NotificationType[] notificationTypes)
        {
        }

        public void Notify(Notification notification)
        {
        }
    }
}
