using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    /// <summary>
    /// Copies are taken under the caller's lock so drawing can use them while the shared data keeps
    /// changing.
    /// </summary>
    public static class SafeOverTimeDataCopier
    {
        /// <summary>
        /// Retrieves a thread-safe copy of the list.  While a copy tool should employ no
        /// knowledge of what it's copying. this is so specific to what OverTimeGraph needs
        /// done, the two types of copying completely different sets of data (datetime/float[] for RSSI, datetime/float for density), that it makes
        /// more sense to have the copy tool be assistant to the graph.
        /// </summary>
        /// <returns>The thread-safe copy list.</returns>
        /// <param name="oldList">Old list.</param>
        /// <param name="dataLock">The object to lock on for thread safety operations.</param>
        public static IList<KeyValuePair<DateTime,float[]>> CloneList(IList<KeyValuePair<DateTime,float[]>> oldList, object dataLock)
        {
            // The count is read outside the lock and is used only as a capacity hint.
            var newList = new List<KeyValuePair<DateTime, float[]>>(oldList.Count);
            lock (dataLock)
            {
                // Each array is cloned, so later changes to the shared arrays do not reach the
                // copy. A null value would throw here, while the lock is still held.
                newList.AddRange(oldList.Select(o => new KeyValuePair<DateTime, float[]>(o.Key, (float[])o.Value.Clone())));
            }
            return newList;
        }
    }
}
