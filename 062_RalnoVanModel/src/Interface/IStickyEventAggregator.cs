using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Model.Interface
{
    /// <summary>
    /// implements a sentinal event queue for subscribers that were not in place
    /// to be notified about an event; useful for an MDI interface
    /// </summary>
    public interface IStickyEventAggregator : IEventAggregator
    {
        /// <summary>
        ///     Publish a sticky message.
        /// </summary>
        /// <param name = "payload">The data to be sent</param>
        void PublishSticky<TE>(TE payload);

        /// <summary>
        ///     Remove the sticky until a new one gets hit. Should be called at the end of an event cycle.
        /// </summary>
        void RemoveSticky<TE>();

        /// <summary>
        ///     Returns null if none, else the event.
        /// </summary>
        TE GetStickyEvent<TE>();
    }
}
