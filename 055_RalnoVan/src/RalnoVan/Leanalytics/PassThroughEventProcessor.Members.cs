using System.Collections.Generic;

namespace RalnoVan.Leanalytics
{
    /// <summary>
    /// Poll and Flush hand over the events held so far, unchanged, and keep none.
    /// </summary>
    public sealed partial class PassThroughEventProcessor
    {
        public PassThroughEventProcessor()
        {
            queuedEvents = new List<LeanalyticsEvent>();
        }

        public IList<LeanalyticsEvent> Poll()
        {
            return TakeQueuedEvents();
        }

        public IList<LeanalyticsEvent> Flush()
        {
            return TakeQueuedEvents();
        }

        private IList<LeanalyticsEvent> TakeQueuedEvents()
        {
            var events = new List<LeanalyticsEvent>(queuedEvents);
            queuedEvents.Clear();
            return events;
        }
    }
}
