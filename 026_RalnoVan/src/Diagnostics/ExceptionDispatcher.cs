using System.Threading;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Diagnostics
{
    /// <summary>
    /// Holds the event aggregator and the UI thread's synchronization context that exceptions
    /// raised on other threads are handed to; set once by the program's start.
    /// </summary>
    public static class ExceptionDispatcher
    {
        public static IEventAggregator EventAggregator { get; private set; }

        public static SynchronizationContext UIContext { get; private set; }

        public static void Initialize(IEventAggregator eventAggregator, SynchronizationContext uiContext)
        {
            EventAggregator = eventAggregator;
            UIContext = uiContext;
        }
    }
}
