using System.Threading;

namespace RalnoVan.Diagnostics
{
    /// <summary>
    /// Counts event handlers attached through event accessors: Connect on add, Disconnect on
    /// remove.
    /// </summary>
    public sealed class EventConnectionRegistry
    {
        private static readonly EventConnectionRegistry TheInstance = new EventConnectionRegistry();
        private int _connectionCount;

        private EventConnectionRegistry()
        {
        }

        public static EventConnectionRegistry Instance { get { return TheInstance; } }

        public void Connect()
        {
            Interlocked.Increment(ref _connectionCount);
        }

        public void Disconnect()
        {
            Interlocked.Decrement(ref _connectionCount);
        }
    }
}
