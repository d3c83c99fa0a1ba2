/*
 * Holds timestamped items and, after each Add or AddRange, drops items from the front until the
 * last item's timestamp is within MyTimeSpan of the first item's.
 */
using System;
using System.Collections.Generic;

namespace RalnoVan.Model
{
    public sealed class TimeCappedList<T> : List<T> where T : ITimedData
    {
        private readonly Object syncRoot;
        private TimeSpan timeSpan;

        public TimeCappedList()
        {
            syncRoot = new Object();
            // MaxValue means no cap, and TrimToTimeSpan then skips trimming.
            timeSpan = TimeSpan.MaxValue;
        }

        public TimeSpan MyTimeSpan
        {
            get { return timeSpan; }
            set { timeSpan = value; }
        }

        public new void Add(T item)
        {
            lock (syncRoot)
            {
                base.Add(item);
                TrimToTimeSpan();
            }
        }

        public new void AddRange(IEnumerable<T> collection)
        {
            lock (syncRoot)
            {
                base.AddRange(collection);
                TrimToTimeSpan();
            }
        }

        private void TrimToTimeSpan()
        {
            if (MyTimeSpan != TimeSpan.MaxValue)
            {
                // Compares by position, not by sorted time: with timestamps 0s, 5s and 12s and a
                // 10s span, 12-0 exceeds 10 so the 0s item goes, and 12-5 stops the loop.
                while (Count > 0 && this[Count - 1].MyTimestamp - this[0].MyTimestamp > MyTimeSpan)
                {
                    RemoveAt(0);
                }
            }
        }
    }
}
