using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model.Interface;

namespace RalnoVan.Model
{
    /// <summary>
    /// A window of time over a data model: the elements of its active and its inactive session that
    /// lie between the tail (head less the span) and the head. Subclasses decide how the window
    /// plays, rewinds and what it publishes.
    /// </summary>
    public abstract class AbstractDataWindow : IDataWindow
    {
        protected readonly IDataModel _dataModel;

        protected AbstractDataWindow(IEventAggregator eventAggregator, IDataModel dataModel)
        {
            EventAggregator = eventAggregator;
            _dataModel = dataModel;
            ItsActiveElementCollection = new DataWindowElementCollection(dataModel, () => dataModel.ItsActiveSession, WindowSpan, () => CurrentlyDisplayedHeadTime);
            ItsInactiveElementCollection = new DataWindowElementCollection(dataModel, () => dataModel.ItsInactiveSession, WindowSpan, () => CurrentlyDisplayedHeadTime);
        }

        protected IEventAggregator EventAggregator { get; }

        public TimeSpan WindowSpan { get; set; }

        /// <summary>
        /// The head the views show; the collections keep their own heads as they play and are rebuilt
        /// at this one when they are reconfigured.
        /// </summary>
        protected DateTime CurrentlyDisplayedHeadTime { get; private set; }

        /// <summary>
        /// The sweep windows' name for the active session's collection.
        /// </summary>
        protected DataWindowElementCollection FullSpectrumSweeps => ItsActiveElementCollection;

        /// <summary>
        /// The sweep windows' name for the inactive session's collection.
        /// </summary>
        protected DataWindowElementCollection TimestampOnlySweeps => ItsInactiveElementCollection;

        public DataWindowElementCollection ItsActiveElementCollection { get; set; }

        public DataWindowElementCollection ItsInactiveElementCollection { get; set; }

        public DateTime ItsHeadTime
        {
            get { return CurrentlyDisplayedHeadTime; }
            set { ResetDisplayedHead(value); }
        }

        public DateTime ItsTailTime => CurrentlyDisplayedHeadTime - WindowSpan;

        public TimeSpan ItsTimeSpan
        {
            get { return WindowSpan; }
            set { WindowSpan = value; }
        }

        protected void ResetDisplayedHead(DateTime headTime)
        {
            CurrentlyDisplayedHeadTime = headTime;
        }

        /// <summary>
        /// The elements after the first count, or null when there are none.
        /// </summary>
        protected List<IDataElement> GetSweepsForSessionInfo(int count, DataWindowElementCollection collection)
        {
            List<IDataElement> added = collection.Snapshot().Skip(count).ToList();
            return added.Count == 0 ? null : added;
        }

        /// <summary>
        /// Everything the collection holds now.
        /// </summary>
        protected List<IDataElement> GetTimingSweeps(DataWindowElementCollection collection)
        {
            return collection.Snapshot();
        }

        public IEnumerable<IDataElement> GetClonedData(ISessionInfo session)
        {
            DataWindowElementCollection collection = Equals(session, _dataModel.ItsInactiveSession) ? ItsInactiveElementCollection : ItsActiveElementCollection;
            return collection.Snapshot().Select(e => (IDataElement)e.Clone()).ToList();
        }

        public int GetDataCount(ISessionInfo itsSessionInfo)
        {
            return _dataModel.GetDataElementCountForSession(itsSessionInfo);
        }

        public virtual void Refresh()
        {
            PublishDataWindowAlteredEvent();
        }

        public virtual void Dispose()
        {
            ItsActiveElementCollection.Clear();
            ItsInactiveElementCollection.Clear();
        }

        public abstract void ClearData();

        public abstract StringBuilder GetSweepSqlDumpOfSize(int max);

        public abstract void PlayDevice();

        public abstract bool PlayFile(TimeSpan span);

        public abstract void PublishDataWindowAlteredEvent();

        public abstract void Reconfigure();

        public abstract void ResetTail();

        public abstract void ResetTailTime();

        public abstract void Rewind(DateTime headTime, TimeSpan rewindBy);

        public abstract void UpdateTimes(DateTime headTime, TimeSpan span);
    }
}
