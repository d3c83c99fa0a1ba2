/*
 * Event payload for data changes: copies of the added and removed items plus a session tag, or an
 * enumerator instead of lists.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Diagnostics;

namespace RalnoVan.Model.TimeWindow
{
    public class DataWindowDataEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Wraps a single item as a one-element added list with no removed list.
        /// </summary>
        public DataWindowDataEventArgs(T addedData, int tag)
            : this(new List<T> { addedData }, null, tag)
        { }
        public DataWindowDataEventArgs(List<T> addedData, int tag)
            : this(addedData, null, tag)
        { }

        public DataWindowDataEventArgs(List<T> addedData, List<T> removedData, int tag)
        {
            // Both lists are copied, so later changes to the caller's lists don't reach listeners.
            // A null added list becomes empty, but a null removed list stays null, meaning nothing
            // was removed.
            AddedData = addedData == null ? new List<T>() : new List<T>(addedData);
            RemovedData = removedData == null ? null : new List<T>(removedData);
            ItsSessionTag = tag;
        }

        /// <summary>
        /// Only the enumerator is set: both lists stay null and the tag stays zero.
        /// </summary>
        public DataWindowDataEventArgs(IAtomicEnumerator<T> getEnumerator)
        {
            ItsEnumerator = getEnumerator;
        }

        private List<T> mvAddedData;
        private IAtomicEnumerator<T> mvItsEnumerator;
        private int mvItsSessionTag = 0;
        private List<T> mvRemovedData;

        public List<T> AddedData { get { return mvAddedData; } set { mvAddedData = value; } }
        public IAtomicEnumerator<T> ItsEnumerator { get { return mvItsEnumerator; } private set { mvItsEnumerator = value; } }
        public int ItsSessionTag { get { return mvItsSessionTag; } set { mvItsSessionTag = value; } }
        public List<T> RemovedData { get { return mvRemovedData; } set { mvRemovedData = value; } }
    }
}
