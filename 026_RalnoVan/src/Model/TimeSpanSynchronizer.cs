using System;

namespace RalnoVan.Model
{
    /// <summary>
    /// Keeps the time span shown by the playback views in step. The views pass each new span to
    /// <see cref="Sync"/>; a new session resets it.
    /// </summary>
    public class TimeSpanSynchronizer
    {
        private readonly object _lock = new object();
        private TimeSpan _span;
        private bool _started;

        /// <summary>The span last synchronised, zero after a reset.</summary>
        public TimeSpan ItsTimeSpan
        {
            get { lock (_lock) { return _span; } }
        }

        /// <summary>True once the program has started the synchronizer.</summary>
        public bool IsStarted
        {
            get { lock (_lock) { return _started; } }
        }

        public void Start()
        {
            lock (_lock)
            {
                _started = true;
            }
        }

        /// <summary>Takes the span a view now shows; ignored until <see cref="Start"/> is called.</summary>
        public void Sync(TimeSpan span)
        {
            lock (_lock)
            {
                if (_started)
                {
                    _span = span;
                }
            }
        }

        public void Reset()
        {
            lock (_lock)
            {
                _span = TimeSpan.Zero;
            }
        }
    }
}
