using System;
using System.Collections.Generic;

namespace RalnoVan.Model {
    /// <summary>
    ///     A MyTypedEventArgs class that provides access to data in a DataWindow while handling an event
    /// </summary>
    public sealed partial class DataWindowDataEventArgs<T> : EventArgs {
        /// <summary>
        /// A single item is wrapped in a one-element list. Without a removed list, RemovedData
        /// stays null, so handlers must check it.
        /// </summary>
        public DataWindowDataEventArgs(T addedData) : this(new List<T> {addedData}, null) {}

        public DataWindowDataEventArgs(List<T> addedData) : this(addedData, null) {}

        public DataWindowDataEventArgs(List<T> addedData, List<T> removedData) {
            AddedData = addedData;
            RemovedData = removedData;
        }

        public List<T> AddedData { get; set; }
        public List<T> RemovedData { get; set; }
    }
}
