using System.Collections;
using System.Collections.Generic;

namespace RalnoVan.Diagnostics
{
    /// <summary>
    /// A list whose every read and write takes ItsDataLock (MyDataLock is the same object).
    /// Enumeration walks a copy taken under the lock; a caller that needs several calls to see
    /// one state holds ItsDataLock around them.
    /// </summary>
    public class LockingList<T> : IList<T>, IAtomicEnumerator<T>
    {
        private readonly List<T> _items;
        private readonly object _dataLock = new object();

        public LockingList()
        {
            _items = new List<T>();
        }

        public LockingList(int capacity)
        {
            _items = new List<T>(capacity);
        }

        public LockingList(IEnumerable<T> items)
        {
            _items = new List<T>(items);
        }

        public object ItsDataLock { get { return _dataLock; } }

        public object MyDataLock { get { return _dataLock; } }

        public int Count { get { lock (_dataLock) { return _items.Count; } } }

        public bool IsReadOnly { get { return false; } }

        public T this[int index]
        {
            get { lock (_dataLock) { return _items[index]; } }
            set { lock (_dataLock) { _items[index] = value; } }
        }

        public virtual void Add(T item)
        {
            lock (_dataLock) { _items.Add(item); }
        }

        public virtual void AddRange(IEnumerable<T> items)
        {
            lock (_dataLock) { _items.AddRange(items); }
        }

        public virtual void Clear()
        {
            lock (_dataLock) { _items.Clear(); }
        }

        public bool Contains(T item)
        {
            lock (_dataLock) { return _items.Contains(item); }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            lock (_dataLock) { _items.CopyTo(array, arrayIndex); }
        }

        public int IndexOf(T item)
        {
            lock (_dataLock) { return _items.IndexOf(item); }
        }

        public void Insert(int index, T item)
        {
            lock (_dataLock) { _items.Insert(index, item); }
        }

        public bool Remove(T item)
        {
            lock (_dataLock) { return _items.Remove(item); }
        }

        public void RemoveAt(int index)
        {
            lock (_dataLock) { _items.RemoveAt(index); }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (_dataLock)
            {
                return new List<T>(_items).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
