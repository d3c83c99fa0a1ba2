using System;

namespace RalnoVan.Model {
    /// <summary>
    ///     A MyTypedEventArgs class that alerts handlers that the timespan has been altered
    /// </summary>
    public sealed class TimeSpanAlteredEventArgs : EventArgs {
        private readonly TimeSpan _time;

        /// <summary>
        /// Carries the new time span, which cannot change after construction.
        /// </summary>
        public TimeSpanAlteredEventArgs(TimeSpan time) {
            _time = time;
        }

        public TimeSpan MyTimeSpan {
            get { return _time; }
        }
    }
}
