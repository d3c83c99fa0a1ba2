/*
 * Names three thread choices: the publisher's, the UI thread or a background thread.
 */
namespace RalnoVan.Infrastructure.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }
}
