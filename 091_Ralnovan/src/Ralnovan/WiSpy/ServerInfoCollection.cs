/*
 * A list of IServerInfo entries, guarded by a lock, that ignores duplicates. Every member locks on
 * the instance, so each call is atomic, but a sequence of calls can see the list change in
 * between. The enumerator walks a private copy. CopyTo lets a caller take every entry under one
 * lock, instead of calling Count and the indexer, which each lock on their own.
 */
using System;
using System.Threading;
using System.Collections.Generic;

namespace Ralnovan.WiSpy
{
    public class ServerInfoCollection : IEnumerable<IServerInfo>
    {
        private List<IServerInfo> _serverList = new List<IServerInfo>();

        /// <summary>
        /// Gets number of items in collections.
        /// </summary>
        public int Count
        {
            get
            {
                lock (this)
                {
                    return _serverList.Count;
                }
            }
        }

        /// <summary>
        /// Gets item from collections at given index.
        /// </summary>
        /// <param name="index">Item index in collection.</param>
        /// <returns></returns>
        public IServerInfo this[int index]
        {
            get
            {
                lock (this)
                {
                    return _serverList[index];
                }
            }
        }

        /// <summary>
        /// Gets enumerator required for foreach loop.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<IServerInfo> GetEnumerator()
        {
            lock (this)
            {
                // Because a copy is enumerated, a foreach can run while other threads add or
                // remove servers, and it does not see those changes.
                return new List<IServerInfo>(_serverList).GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Adds item to collection if item was not already present.
        /// </summary>
        /// <param name="server">Item to be added.</param>
        /// <returns>True if item was added to collection, false if it was already present.</returns>
        public bool Add(IServerInfo server)
        {
            bool res = false;
            lock (this)
            {
                // Duplicates are found with the default equality of the IServerInfo objects, so
                // what counts as equal depends on the implementing type.
                if (!_serverList.Contains(server))
                {
                    _serverList.Add(server);
                    res = true;
                }
            }

            return res;
        }
        /// <summary>
        /// Removes item from collection if it is present.
        /// </summary>
        /// <param name="server"></param>
        /// <returns>True if item was removed, false otherwise.</returns>
        public bool Remove(IServerInfo server)
        {
            lock (this)
            {
                return _serverList.Remove(server);
            }
        }

        public IServerInfo Find(Predicate<IServerInfo> matchFunction)
        {
            lock (this)
            {
                // Returns null when no entry matches; the predicate runs inside the lock.
                return _serverList.Find(matchFunction);
            }
        }

        /// <summary>
        /// Determines if item is part of the collection.
        /// </summary>
        /// <param name="server">Item to be tested.</param>
        /// <returns>True if item is available in the collection, false otherwise.</returns>
        public bool Contains(IServerInfo server)
        {
            lock (this)
            {
                return _serverList.Contains(server);
            }
        }

        /// <summary>
        /// Copy server list to a list to avoid multiple locks.
        /// </summary>
        /// <param name="list"></param>
        public void CopyTo(List<IServerInfo> list)
        {
            // Just return if list is null
            if (null == list) { return; }

            // Lock the object and copy
            lock (this)
            {
                // Entries are appended to whatever the list already holds; the list is not cleared
                // first, so two calls on the same list add every server twice.
                foreach (IServerInfo server in _serverList)
                {
                    list.Add(server);
                }
            }
        }
    }
}
