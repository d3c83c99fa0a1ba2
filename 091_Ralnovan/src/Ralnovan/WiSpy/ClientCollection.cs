using System;
using System.Collections.Generic;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Every member locks on this instance, so outside code that locks the same collection shares
    /// that lock.
    /// </summary>
    internal class ClientCollection : IEnumerable<Client>
    {
        #region Member Variables
        private List<Client> _clientList = new List<Client>();
        #endregion

        #region Public Accessors
        public int Count
        {
            get
            {
                lock (this)
                {
                    return _clientList.Count;
                }
            }
        }

        public Client this[int index]
        {
            get
            {
                lock (this)
                {
                    // An index outside 0..Count-1 throws ArgumentOutOfRangeException; Count can
                    // change between reading it and indexing.
                    return _clientList[index];
                }
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns an IEnumerator for Ralnovan.WiSpy.ClientCollection
        /// </summary>
        public IEnumerator<Client> GetEnumerator()
        {
            lock (this)
            {
                return new List<Client>(_clientList).GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Add a client to the ClientCollection
        /// </summary>
        /// <param name="client">The client to add</param>
        /// <returns>Return a boolean for whether the client was successfully added.</returns>
        public bool Add(Client client)
        {
            bool ret = false;
            lock (this)
            {
                // Checking and adding under one lock keeps duplicates out: a second Add of an
                // equal client returns false and leaves the list unchanged.
                if (!_clientList.Contains(client))
                {
                    _clientList.Add(client);
                    ret = true;
                }
            }
            return ret;
        }


        /// <summary>
        /// Remove a client from the ClientCollection
        /// </summary>
        /// <param name="client">The client to remove</param>
        /// <returns>Return a boolean for whether the client was successfully removed.</returns>
        public bool Remove(Client client)
        {
            lock (this)
            {
                // Returns false when the client is absent; only the first equal entry is removed.
                return _clientList.Remove(client);
            }
        }

        /// <summary>
        /// Find a client based on a matching function.
        /// </summary>
        /// <param name="matchFunction">The matching function indicating whether a client is the one to return</param>
        public Client Find(Predicate<Client> matchFunction)
        {
            lock (this)
            {
                // Returns null when nothing matches; the predicate runs while the lock is held.
                return _clientList.Find(matchFunction);
            }
        }

        /// <summary>
        /// Return a boolean for whether the ClientCollection contains a given client
        /// </summary>
        /// <param name="client">The client to look for.</param>
        /// <returns>Return a boolean for whether the ClientCollection contains the given client.</returns>
        public bool Contains(Client client)
        {
            lock (this)
            {
                return _clientList.Contains(client);
            }
        }
        #endregion
    }
}
