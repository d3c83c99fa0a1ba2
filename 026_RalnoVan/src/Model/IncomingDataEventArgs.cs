using System;
using System.Collections.Generic;

namespace RalnoVan.Model
{
    /// <summary>
    /// Wrapper class for providing EventArgs for incoming data.
    /// </summary>
    /// <typeparam name="T">Type of incoming data being passed through EventArgs.</typeparam>
    public sealed partial class IncomingDataEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Incoming data in form of an enumerable list.
        /// </summary>
        private readonly IEnumerable<T> _data;

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        /// <param name="data">Source data.</param>
        public IncomingDataEventArgs(IEnumerable<T> data)
        {
            // Holds the caller's sequence as given. A lazy sequence is evaluated each time Data is
            // enumerated.
            _data = data;
        }

        /// <summary>
        /// Gets data to be wrapped as EventArgs.
        /// </summary>
        public IEnumerable<T> Data
        {
            get { return _data; }
        }
    }
}
