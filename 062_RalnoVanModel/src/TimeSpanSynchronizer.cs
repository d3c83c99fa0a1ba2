using System;

namespace RalnoVan.Model
{
    /// <summary>
    /// Holds the one time span that the views and the sweep data model share. Spans handed to
    /// Sync before Start are ignored; Reset goes back to no span.
    /// </summary>
    public class TimeSpanSynchronizer
    {
        private readonly object _lock = new object();
        private bool _started;

        public TimeSpan ItsTimeSpan { get; private set; }

        public void Start()
        {
            lock (_lock)
            {
                _started = true;
            }
        }

        public void Reset()
        {
            lock (_lock)
            {
                ItsTimeSpan = TimeSpan.Zero;
            }
        }

        public void Sync(TimeSpan span)
        {
            lock (_lock)
            {
                if (_started)
                {
                    ItsTimeSpan = span;
                }
            }
        }
    }
}
