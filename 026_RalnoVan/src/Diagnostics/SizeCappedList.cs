using System.Collections.Generic;

namespace RalnoVan.Diagnostics
{
    /// <summary>
    /// A LockingList that holds at most ItsSizeCap entries: an add beyond the cap drops the oldest
    /// entries. After each add, ProcessModifiedData gets the added and the dropped entries.
    /// </summary>
    public class SizeCappedList<T> : LockingList<T>
    {
        private int _sizeCap;

        public SizeCappedList(int sizeCap)
            : base(sizeCap)
        {
            _sizeCap = sizeCap;
        }

        /// <summary>
        /// The cap. Lowering it drops the oldest entries beyond the new cap at once (and reports them).
        /// </summary>
        public int ItsSizeCap
        {
            get { return _sizeCap; }
            set
            {
                List<T> removed = new List<T>();
                lock (ItsDataLock)
                {
                    _sizeCap = value;
                    while (Count > _sizeCap)
                    {
                        removed.Add(this[0]);
                        RemoveAt(0);
                    }
                }
                if (removed.Count > 0)
                    ProcessModifiedData(new List<T>(), removed);
            }
        }

        public override void Add(T item)
        {
            AddRange(new[] { item });
        }

        public override void AddRange(IEnumerable<T> items)
        {
            List<T> added = new List<T>(items);
            List<T> removed = new List<T>();
            lock (ItsDataLock)
            {
                base.AddRange(added);
                while (Count > _sizeCap)
                {
                    removed.Add(this[0]);
                    RemoveAt(0);
                }
            }
            ProcessModifiedData(added, removed);
        }

        protected virtual void ProcessModifiedData(List<T> added, List<T> removed)
        {
        }
    }
}
