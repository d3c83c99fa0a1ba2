using System;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
    // Wrapper class for a list of discoverable wispy servers

    /// <summary>
    /// Provides a wrapper class for a list of discoverable Wi-Spy servers
    /// </summary>
    public class ServerInfoCollection : System.Collections.Generic.IEnumerable<IServerInfo>
    {
        #region PRIVATE MEMBERS
        
        /// <summary>
        /// All members lock on this instance; outside code that also locks it shares the same lock.
        /// </summary>
        private System.Collections.Generic.List<IServerInfo> _serverList = new System.Collections.Generic.List<IServerInfo>();

        #endregion

        /// <summary>
        /// **Counts** the Wi-Spy servers in the list.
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
        /// Wi-Spy server **at** the location specified by an index.
        /// </summary>
        /// <param name="index">Index to find in the list.</param>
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
        /// Gets an enumerator for looking through the list of Wi-Spy servers
        /// </summary>
        /// <returns></returns>
        public System.Collections.Generic.IEnumerator<IServerInfo> GetEnumerator()
        {
            lock (this)
            {
                return new System.Collections.Generic.List<IServerInfo>(_serverList).GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// **Adds** a Wi-Spy Server to the list  
        /// </summary>
        /// <param name="server">The Wi-Spy Server to add.  This is actually a broadcast heartbeat message
        /// sent out by the server.  The type is IServerInfo.  The heartbeat message contains all the data
        /// necessary to connect to the server.</param>
        /// <returns>True if the server is added; false otherwise.</returns>
        public bool Add(IServerInfo server)
        {
            bool ret = false;

            lock (this)
            {
                // Duplicates are judged by the IServerInfo equality, so a repeated heartbeat from
                // the same server is not added twice.
                if (!_serverList.Contains(server))
                {
                    _serverList.Add(server);
                    // True only for a new entry, which lets callers tell a first sighting from a
                    // repeat.
                    ret = true;
                }
            }

            return ret;
        }

        /// <summary>
        /// **Removes** a server from the server list.
        /// </summary>
        /// <param name="server">The server to remove.  This is actually a broadcast heartbeat message
        /// sent out by the server.  The type is IServerInfo.  The heartbeat message contains all the data
        /// necessary to connect to the server.</param>
        /// <returns>True if the server is removed; otherwise false.</returns>
        public bool Remove(IServerInfo server)
        {
            bool removed;

            lock (this)
            {
                removed = _serverList.Remove(server);
            }

            return removed;
        }

        /// <summary>
        /// **Finds** a Wi-Spy server.
        /// </summary>
        /// <param name="matchFunction">Any function that indicates the matching criteria for a Wi-Spy server.</param>
        /// <returns>Returns the first Wi-Spy server that matches the search criteria; otherwise null is returned.</returns>
        public IServerInfo Find(Predicate<IServerInfo> matchFunction)
        {
            IServerInfo server;

            lock (this)
            {
                // Returns the first match in insertion order, or null when none match.
                server = _serverList.Find(matchFunction);
            }

            return server;
        }
 
        /// <summary>
        /// **Determines whether an element** is in the list
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        public bool Contains(IServerInfo server)
        {
            bool contains;

            lock (this)
            {
                contains = _serverList.Contains(server);
            }

            return contains;
        }

        /// <summary>
        /// **Copies** the elements of this collection to a list of server info objects.
        /// </summary>
        /// <param name="list"></param>
        public void CopyTo(System.Collections.Generic.List<IServerInfo> list)
        {
            // A null list is ignored rather than raising an error.
            if (list != null)
            {
                lock (this)
                {
                    // Copying under the lock gives a consistent snapshot, unlike GetEnumerator.
                    foreach (IServerInfo server in _serverList)
                    {
                        list.Add(server);
                    }
                }
            }
        }
    }
}
