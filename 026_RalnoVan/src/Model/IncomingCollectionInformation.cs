using System;

namespace RalnoVan.Model
{
    /// <summary>
    /// Provides a simple stateless class to determine information 
    /// </summary>
    public static class IncomingCollectionInformation
    {
        /// <summary>
        /// Determines if either the sweep collection or network data collection has received
        /// the initialization packet before accessing time based data.
        /// </summary>
        /// <returns>Based on if either of the two incoming data pools has initialized yet.</returns>
        public static bool IsOneInitialized()
        {
            // True when either stream has started. Both time getters fall back to defaults when
            // neither has.
            return (IncomingSweepCollection.Instance.IsInitialized || IncomingNetworkDataCollection.Instance.IsInitialized);
        }

        /// <summary>
        /// Get the latest ending time for both the sweep collection, and network data collection.
        /// </summary>
        /// <returns>The latest end time from the two incoming data collections (whichever is later).</returns>
        public static DateTime GetHeadTime()
        {
            if (IncomingSweepCollection.Instance.IsInitialized)
            {
                if (IncomingNetworkDataCollection.Instance.IsInitialized)
                {
                    return IncomingSweepCollection.Instance.MyHeadTime > IncomingNetworkDataCollection.Instance.MyHeadTime ? IncomingSweepCollection.Instance.MyHeadTime : IncomingNetworkDataCollection.Instance.MyHeadTime;
                }
                return IncomingSweepCollection.Instance.MyHeadTime;
            }
            if (IncomingNetworkDataCollection.Instance.IsInitialized)
            {
                return IncomingNetworkDataCollection.Instance.MyHeadTime;
            }
            // With no initialized collection, the head defaults to the current time.
            return DateTime.Now;
        }

        /// <summary>
        /// Get the earliest start time for both the sweep collection, and network data collection.
        /// </summary>
        /// <returns>The earliest start time from the two incoming data collections (whichever is earlier).</returns>
        public static DateTime GetTailTime()
        {
            if (IncomingSweepCollection.Instance.IsInitialized)
            {
                if (IncomingNetworkDataCollection.Instance.IsInitialized)
                {
                    // Returns the earlier of the two tail times.
                    return IncomingSweepCollection.Instance.MyTailTime < IncomingNetworkDataCollection.Instance.MyTailTime ? IncomingSweepCollection.Instance.MyTailTime : IncomingNetworkDataCollection.Instance.MyTailTime;
                }
                return IncomingSweepCollection.Instance.MyTailTime;
            }
            if (IncomingNetworkDataCollection.Instance.IsInitialized)
            {
                return IncomingNetworkDataCollection.Instance.MyTailTime;
            }
            // With no initialized collection, the tail is DateTime.MinValue, so a range from tail
            // to head spans everything.
            return DateTime.MinValue;
        }
    }
}
