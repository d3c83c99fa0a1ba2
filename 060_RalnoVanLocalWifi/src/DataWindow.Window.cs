using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.Wifi.Event;
using RalnoVan.Model;
using RalnoVan.Model.Interface;

namespace RalnoVan.Local.Wifi
{
    /// <summary>
    /// The older base window's names, joined to the built <see cref="AbstractDataWindow"/>: the window
    /// keeps the active Wi-Fi session's elements in its <see cref="AbstractDataWindow.ItsActiveElementCollection"/>,
    /// its head is <see cref="AbstractDataWindow.ItsHeadTime"/> and its span <see cref="AbstractDataWindow.WindowSpan"/>.
    /// A head of <see cref="DateTime.MinValue"/> is no fixed head: the live window ends at now.
    /// </summary>
    public partial class DataWindow
    {
        private WindowedData _windowedData;

        /// <summary>The window's view of the data, under the older model's member names.</summary>
        private new WindowedData _dataModel => _windowedData ?? (_windowedData = new WindowedData(this));

        private IEventAggregator _eventAggregator => EventAggregator;

        private ISessionInfo _recentSession => base._dataModel.ItsActiveSession;

        private DateTime _startDevice
        {
            get { return ItsHeadTime; }
            set { ItsHeadTime = value; }
        }

        private TimeSpan _span
        {
            get { return WindowSpan; }
            set { WindowSpan = value; }
        }

        /// <summary>The name the window and its data model are bound by.</summary>
        public string DataSourceName => DataModelType.Wifi.GetDescription();

        public DataModelType SourceType => DataModelType.Wifi;

        public override StringBuilder GetSweepSqlDumpOfSize(int max)
        {
            return GetDataSqlDumpOfSize(max);
        }

        public override void ResetTailTime()
        {
            ResetTail();
        }

        /// <summary>The element collection plays on from the window's head.</summary>
        private void ResetExpectedEnd()
        {
            ItsActiveElementCollection.ResetHead(_dataModel.Head);
        }

        /// <summary>
        /// Hands on what the window holds after a play. A window that held elements and holds none now
        /// still publishes (an empty list), so subscribers empty theirs; one that stays empty publishes nothing.
        /// </summary>
        private void PublishDataPlayedWithNothingLeft(int heldBefore, ISessionInfo session)
        {
            List<IDataElement> held = ItsActiveElementCollection.Snapshot();
            if (heldBefore == 0 && held.Count == 0)
            {
                return;
            }
            var args = new DataWindowDataEventArgs<IDataElement>(held, session);
            args.EventSource = SourceType;
            args.DataSourceName = DataSourceName;
            _eventAggregator.GetEvent<WifiDataAlteredEvent>().Publish(args);
        }

        private void PublishDataWindowRefreshEvent()
        {
            PublishDataWindowAlteredEvent();
        }

        private static class MiscConstants
        {
            /// <summary>A device is played live: the window has no fixed head.</summary>
            public static readonly DateTime PlaybackMarkerOutDeviceEnd = DateTime.MinValue;

            /// <summary>A live session is shown whole up to now: no fixed head.</summary>
            public static readonly DateTime DataWindowHasAllDevices = DateTime.MinValue;
        }

        /// <summary>
        /// The older data model's window members, computed from the window's element collection over
        /// the built data model. The Wi-Fi store hands each reading on once (088 WifiSqlStore keeps
        /// what it has read), so the window never reloads what it holds: it plays on, appending what
        /// the store has not handed on yet, and drops what falls outside its span.
        /// </summary>
        private sealed class WindowedData
        {
            private readonly DataWindow _window;

            public WindowedData(DataWindow window)
            {
                _window = window;
            }

            public DataWindowElementCollection DataWindowElementCollection => _window.ItsActiveElementCollection;

            private bool IsLive => _window.ItsHeadTime == DateTime.MinValue;

            /// <summary>The window's head: now for a live window (no fixed head), else the head it was given.</summary>
            public DateTime Head => IsLive ? DateTime.Now : _window.ItsHeadTime;

            /// <summary>Every element the window holds, or null when it holds none.</summary>
            public List<IDataElement> PointList
            {
                get
                {
                    List<IDataElement> held = DataWindowElementCollection.Snapshot();
                    return held.Count == 0 ? null : held;
                }
            }

            /// <summary>
            /// A live window plays on to now; returns the elements after the first <paramref name="oldCount"/>
            /// (those that came in since the count was taken), or null when none did.
            /// </summary>
            public List<IDataElement> Tally(int oldCount)
            {
                if (IsLive)
                {
                    DataWindowElementCollection.Play();
                }
                List<IDataElement> added = DataWindowElementCollection.Snapshot().Skip(oldCount).ToList();
                return added.Count == 0 ? null : added;
            }

            public void Clear()
            {
                DataWindowElementCollection.Clear();
            }

            public StringBuilder GetDataSqlDumpOfSize(int max)
            {
                return DataWindowElementCollection.GetSqlDumpOfSize(DataWindowElementCollection, max);
            }

            /// <summary>
            /// A recording plays on by the span and the window drops what the span has left behind;
            /// true while the session has data past the new head.
            /// </summary>
            public bool ShedOlder(TimeSpan span)
            {
                bool ended = DataWindowElementCollection.Play(span);
                DataWindowElementCollection.Trim(_window.WindowSpan);
                return !ended;
            }

            /// <summary>A live window plays on to now; every element outside the span is dropped.</summary>
            public void ShedAll(string dataSourceName, IEventAggregator eventAggregator)
            {
                if (IsLive)
                {
                    DataWindowElementCollection.Play();
                }
                DataWindowElementCollection.Trim(_window.WindowSpan);
            }

            /// <summary>
            /// The window is set to its span up to its head: what the store has not handed on yet in
            /// that span is added, what lies outside it is dropped.
            /// </summary>
            public void TrimToDevices(string dataSourceName)
            {
                DataWindowElementCollection.ResetHead(Head - _window.WindowSpan);
                DataWindowElementCollection.Play(_window.WindowSpan);
                DataWindowElementCollection.Trim(_window.WindowSpan);
            }

            public void ResetTail()
            {
                DataWindowElementCollection.Trim(_window.WindowSpan);
            }

            /// <summary>The window is set anew to its span up to its (rewound) head.</summary>
            public void Rewind(TimeSpan rewindBy)
            {
                TrimToDevices(_window.DataSourceName);
            }
        }
    }
}
