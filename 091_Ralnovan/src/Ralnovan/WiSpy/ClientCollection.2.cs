/*
 * Keeps a duplicate-free list of Client objects that several threads can use at once. Every member
 * locks the collection instance before it touches the inner list. Enumeration walks a copy taken
 * under that lock, so an Add or Remove during a foreach neither blocks the loop nor invalidates
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy {
    internal class ClientCollection : IEnumerable<Client> {
        /// <summary>
        /// Guarded by lock(this) and never handed out directly.
        /// </summary>
        private List<Client> _clientList = new List<Client>();

        public int Count{
            get {
                lock(this) {
                    return _clientList.Count;
                }
            }
        }

        public Client this[int index]{
            get{
                lock(this) {
                    return _clientList[index];
                }
            }
        }

        #region IEnumerable<Client> Members
        public IEnumerator<Client> GetEnumerator(){
            lock (this) {
                // The enumerator walks a snapshot taken at this call, so later Add and Remove
                // calls are not reflected in it.
                return new List<Client>(_clientList).GetEnumerator();
            }
        }
        #endregion
        #region IEnumerable Members
        IEnumerator IEnumerable.GetEnumerator(){
            return GetEnumerator();
        }
        #endregion

        #region List Methods
        public bool Add(Client client){
            bool result = false;

            lock (this){
                // Duplicates are detected with List.Contains, which uses Equals. A second Add of
                // an equal client returns false and changes nothing.
                if(!_clientList.Contains(client)) {
                    _clientList.Add(client);
                    result = true;
                }
            }

            return result;
        }

        public bool Remove(Client client ){
            bool results;

            lock (this) {
                results = _clientList.Remove(client);
            }

            return results;
        }

        public Client Find(System.Predicate<Client> matchFunction){
            Client result;

            lock(this) {
                result = _clientList.Find(matchFunction);
            }

            return result;
        }

        public bool Contains(Client client){
            bool contains;

            lock (this){
                contains = _clientList.Contains(client);
            }

            return contains;
        }
        #endregion
    }
}
