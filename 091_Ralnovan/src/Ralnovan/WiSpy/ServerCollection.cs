using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Thread-safe list of servers. Every member locks on this instance, so any outside code that
    /// locks the collection shares the same lock.
    /// </summary>
    internal class ServerCollection : IEnumerable<Server>
    {
        private List<Server> _serverList = new List<Server>();

        #region Collection methods

        /// <summary>
        /// Add a new server
        /// </summary>
        /// <param name="server">Connection information for new server.</param>
        /// <returns>True if the server was added to the list, false if it already existed.</returns>
        public bool Add(Server server)
        {
            bool addServer = false;

            lock (this)
            {
                // Duplicates are judged by List.Contains, which uses Server's Equals, so an equal
                // server is never added twice.
                if (!_serverList.Contains(server))
                {
                    _serverList.Add(server);
                    addServer = true;
                }
            }

            return addServer;
        }

        /// <summary>
        /// Delete an existing server from the list of servers.
        /// </summary>
        /// <param name="server"></param>
        /// <returns>True if the server was removed from the list, false if the server wasn't in the list.</returns>
        public bool Remove(Server server)
        {
            bool serverRemoved;

            lock (this)
            {
                // List.Remove takes out only the first equal entry and returns false when there is
                // none.
                serverRemoved = _serverList.Remove(server);
            }

            return serverRemoved;
        }

        public Server Find(Predicate<Server> matchFunction)
        {
            lock(this)
            {
                return _serverList.Find(matchFunction);
            }
        }

        public Server Find(TcpClient client)
        {
            lock(this)
            {
                // Servers are matched on the remote endpoint of their socket. The nested Find
                // takes the same lock again, which Monitor allows because it is reentrant.
                return Find(delegate(Server server) { return server.Client.Client.RemoteEndPoint.Equals(client.Client.RemoteEndPoint); });
            }
        }

        public bool Contains(Server server)
        {
            lock(this)
            {
                return _serverList.Contains(server);
            }
        }

        #endregion

        #region IEnumerable Members

        public IEnumerator<Server> GetEnumerator()
        {
            lock (this)
            {
                return new List<Server>(_serverList).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the number of servers in the list.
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
        /// Returns a specific server.
        /// </summary>
        /// <param name="index">The index of server to be returned.</param>
        public Server this[int index]
        {
            get 
            { 
                lock (this) 
                {
                    // An index outside 0 to Count - 1 throws ArgumentOutOfRangeException.
                    return _serverList[index];
                } 
            }
        }

        #endregion
    }
}
