using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model
{
    /// <summary>
    /// The elements of one session of a data model that fall in a window of time ending at the head.
    /// Playing moves the head and appends the elements it passes; ResetTail drops those older than
    /// the window, so counts taken before a play mark where the new elements start.
    /// </summary>
    public class DataWindowElementCollection : IEnumerable<IDataElement>
    {
        private readonly IDataModel _dataModel;
        private readonly Func<ISessionInfo> _session;
        private readonly List<IDataElement> _elements = new List<IDataElement>();
        private readonly Func<DateTime> _windowHead;

        public DataWindowElementCollection(IDataModel dataModel, Func<ISessionInfo> session, TimeSpan span)
            : this(dataModel, session, span, null)
        {
        }

        /// <summary>
        /// With a window head, Reconfigure rebuilds the collection at the head its window shows (once
        /// the window has one), so a window that moves its head and reconfigures shows that time.
        /// </summary>
        public DataWindowElementCollection(IDataModel dataModel, Func<ISessionInfo> session, TimeSpan span, Func<DateTime> windowHead)
        {
            _dataModel = dataModel;
            _session = session;
            ItsTimeSpan = span;
            _windowHead = windowHead;
        }

        public object ListLock { get; } = new object();

        public DateTime ItsHeadTime { get; private set; }

        public TimeSpan ItsTimeSpan { get; private set; }

        public int Count
        {
            get { lock (ListLock) { return _elements.Count; } }
        }

        public void Clear()
        {
            lock (ListLock)
            {
                _elements.Clear();
            }
        }

        /// <summary>
        /// Live: the head moves to now.
        /// </summary>
        public void Play()
        {
            MoveHeadTo(DateTime.Now);
        }

        /// <summary>
        /// Recording: the head moves on by the span. Returns true once the head has passed the
        /// session's last element.
        /// </summary>
        public bool Play(TimeSpan span)
        {
            if (span < TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(span));
            }
            MoveHeadTo(ItsHeadTime + span);
            ISessionInfo session = _session();
            return session == null || ItsHeadTime >= _dataModel.GetSessionHeadTime(session);
        }

        /// <summary>
        /// Sets the span and reloads the window ending at the head (the window's head, when it has one).
        /// </summary>
        public void Reconfigure(TimeSpan span)
        {
            ItsTimeSpan = span;
            DateTime windowHead = _windowHead?.Invoke() ?? default(DateTime);
            if (windowHead != default(DateTime))
            {
                ItsHeadTime = windowHead;
            }
            Reload();
        }

        /// <summary>
        /// Moves the head by the given amount (negative goes back) and reloads the window.
        /// </summary>
        public void Rewind(TimeSpan rewindBy)
        {
            ItsHeadTime += rewindBy;
            Reload();
        }

        /// <summary>
        /// Sets the head without loading; the next play appends from there.
        /// </summary>
        public void ResetHead(DateTime headTime)
        {
            ItsHeadTime = headTime;
        }

        /// <summary>
        /// Drops the elements older than the window.
        /// </summary>
        public void ResetTail()
        {
            DateTime tail = TailTime;
            lock (ListLock)
            {
                _elements.RemoveAll(e => e.MyTimestamp < tail);
            }
        }

        /// <summary>
        /// Sets the span without loading and drops the elements outside the window: older than its
        /// tail or past its head (for a model that hands each element on once, where a reload
        /// would lose what the window holds).
        /// </summary>
        public void Trim(TimeSpan span)
        {
            ItsTimeSpan = span;
            DateTime tail = ItsHeadTime - span;
            lock (ListLock)
            {
                _elements.RemoveAll(e => e.MyTimestamp < tail || e.MyTimestamp > ItsHeadTime);
            }
        }

        public List<IDataElement> Snapshot()
        {
            lock (ListLock)
            {
                return _elements.ToList();
            }
        }

        /// <summary>
        /// The time stamps and keys of up to max elements, one per line, for debugging.
        /// </summary>
        public static StringBuilder GetSqlDumpOfSize(DataWindowElementCollection collection, int max)
        {
            var dump = new StringBuilder();
            foreach (IDataElement element in collection.Snapshot().Take(max))
            {
                dump.Append(element.ItsKey).Append(", ").Append(element.MyTimestamp.ToString("o")).AppendLine();
            }
            return dump;
        }

        public IEnumerator<IDataElement> GetEnumerator()
        {
            return Snapshot().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        // The head less the span; the earliest time while the head has not moved that far yet.
        private DateTime TailTime => ItsHeadTime.Ticks > ItsTimeSpan.Ticks ? ItsHeadTime - ItsTimeSpan : DateTime.MinValue;

        private void MoveHeadTo(DateTime head)
        {
            DateTime from = ItsHeadTime == default(DateTime) ? head - ItsTimeSpan : ItsHeadTime;
            ItsHeadTime = head;
            ISessionInfo session = _session();
            if (session == null || head <= from)
            {
                return;
            }
            // Elements stamped after the old head up to and including the new one.
            var passed = _dataModel.GetDataElements(session, from, head).Where(e => e.MyTimestamp > from && e.MyTimestamp <= head).ToList();
            lock (ListLock)
            {
                _elements.AddRange(passed);
            }
        }

        private void Reload()
        {
            ISessionInfo session = _session();
            DateTime tail = TailTime;
            var inWindow = session == null
                ? new List<IDataElement>()
                : _dataModel.GetDataElements(session, tail, ItsHeadTime).Where(e => e.MyTimestamp >= tail && e.MyTimestamp <= ItsHeadTime).ToList();
            lock (ListLock)
            {
                _elements.Clear();
                _elements.AddRange(inWindow);
            }
        }
    }
}
