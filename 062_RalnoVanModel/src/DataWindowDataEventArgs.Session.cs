using System.Collections.Generic;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model {
    /// <summary>
    /// The session the data belongs to and the window that hands it on (its source type and name);
    /// a Wi-Fi window's handlers act only on their own source's data.
    /// </summary>
    public sealed partial class DataWindowDataEventArgs<T> {
        /// <summary>
        /// windowData is optional so that the (added, removed) form stays the one a null second
        /// argument picks.
        /// </summary>
        public DataWindowDataEventArgs(List<T> addedData, ISessionInfo sessionInfo, List<T> windowData = null) : this(addedData, (List<T>)null) {
            ItsSessionInfo = sessionInfo;
            WindowData = windowData;
        }

        /// <summary>
        /// The elements added since the last tally, and every element the window now holds.
        /// </summary>
        public DataWindowDataEventArgs(List<T> addedData, List<T> windowData, ISessionInfo sessionInfo) : this(addedData, sessionInfo, windowData) {}

        public ISessionInfo ItsSessionInfo { get; private set; }

        public List<T> WindowData { get; private set; }

        public DataModelType EventSource { get; set; }

        public string DataSourceName { get; set; }
    }
}
