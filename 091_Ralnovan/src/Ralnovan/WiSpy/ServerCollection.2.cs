using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Sockets;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Thread Safe Collection of Servers.
    /// </summary>
    class ServerCollection : IEnumerable<Server>
    {
        /// <summary>
        /// Variable containing the list of servers.
        /// </summary>
        private List<Server> _serverList = new List<Server>();

        /// <summary>
        /// Gets the number of Servers.
        /// </summary>
        public int Count
        {
            get
            {
                int result;
                // Every member locks on the instance so reads and writes from different threads do
                // not interleave.
                lock (this)
                {
                    result = _serverList.Count;
                }
                return result;
            }
        }

        /// <summary>
        /// Access server through indexing.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public Server this[int index]
        {
            get
            {
                Server result;
                lock (this)
                {
                    result = _serverList[index];
                }
                return result;
            }
        }

        /// <summary>
        /// Public access to enumerator.
        /// </summary>
        /// <returns>Enumerator object for all Servers</returns>
        public IEnumerator<Server> GetEnumerator()
        {
            IEnumerator<Server> result;
            lock (this)
            {
                // The enumerator walks a copy taken under the lock, so adding or removing during
                // enumeration does not affect it.
                result = new List<Server>(_serverList).GetEnumerator();
            }
            return result;

        }

        /// <summary>
        /// Add a server to collection.
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        public bool Add(Server server)
        {
            bool result = false;
            lock (this)
            {
                // Duplicates are refused and reported by returning false.
                if (!_serverList.Contains(server))
                {
                    _serverList.Add(server);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Remove a server from the collection.
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        public bool Remove(Server server)
        {
            bool result;
            lock (this)
            {
                result = _serverList.Remove(server);
            }
            return result;
        }

        /// <summary>
        /// Find a matching Server within the collection.
        /// </summary>
        /// <param name="matchFunction"></param>
        /// <returns></returns>
        public Server Find(Predicate<Server> matchFunction)
        {
            Server result;
            lock (this)
            {
                result = _serverList.Find(matchFunction);
            }
            return result;
        }

        /// <summary>
        /// Find a matching Server within the collection.
        /// </summary>
        /// <param name="client"></param>
        /// <returns></returns>
        public Server Find(TcpClient client)
        {
            Server result;
            lock (this)
            {
                // Matches by remote endpoint rather than by object; the lock is taken again inside
                // Find, which is allowed because the monitor is re-entrant.
                result = Find(delegate(Server server) { return server.Client.Client.RemoteEndPoint.Equals(client.Client.RemoteEndPoint); });
            }
            return result;
        }

        /// <summary>
        /// Determines wheter a specific server is within the collection.
        /// </summary>
        /// <param name="server"></param>
        /// <returns></returns>
        public bool Contains(Server server)
        {
            bool result;
            lock (this)
            {
                result = _serverList.Contains(server);
            }
            return result;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
