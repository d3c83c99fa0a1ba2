using System;

namespace RalnoVan.Model {
    /// <summary>
    ///     A MyTypedEventArgs class that provides access to data while handling an event
    /// </summary>
    public sealed class DataEventArgs<T> : EventArgs {
        /// <summary>
        /// Set once in the constructor; handlers all read the same instance.
        /// </summary>
        private readonly T _data;

        public DataEventArgs(T data) {
            _data = data;
        }

        public T Data {
            get { return _data; }
        }
    }
}
