using System;
using System.Collections.Generic;

namespace RalnoVan.Model {
    /// <summary>
    ///     A MyTypedEventArgs class that provides access to data while handling an event
    /// </summary>
    public sealed class IncomingDataEventArgs<T> : EventArgs {
        private readonly IEnumerable<T> _data;

        /// <summary>
        /// The sequence is kept as given and is not enumerated here, so a lazy one runs when
        /// handlers read it.
        /// </summary>
        public IncomingDataEventArgs(IEnumerable<T> data) {
            _data = data;
        }

        public IEnumerable<T> Data {
            get { return _data; }
        }
    }
}
