/*
 * Wraps a Wi-Fi data model for the windowing and playback machinery: each operation changes the
 * model, then announces the change through the event aggregator with Wi-Fi-specific events. Reads
 * of the element collection are done under its ListLock, while events are published after the lock
 * is released. Playback, rewind and reconfiguration also move _startDevice, which marks where the
 * window begins and is later copied into the altered-event arguments. Clear, play and reconfigure
 * calls report through PublishDataPlayedWithNothingLeft, which is passed an element count and a
 * session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Local.Wifi.Event;
using Ninject;
using Ninject.Planning.Targets;

using RalnoVan.Model;

namespace RalnoVan.Local.Wifi
{
    public partial class DataWindow : AbstractDataWindow
    {
        public DataWindow(IEventAggregator eventAggregator, [Named("Wifi")]IDataModel dataModel) : base(eventAggregator, dataModel) { }

        public void TallyNewData(int oldCount, ISessionInfo session)
        {
            // Data from a missing session, or from a session of another source type, is ignored
            // without publishing anything.
            if (session != null && SourceType == session.SourceType)
            {
                List<IDataElement> result;
                List<IDataElement> pointList;
                // Tally and PointList are read under the same lock, so that both reflect one
                // consistent state of the collection.
                lock (_dataModel.DataWindowElementCollection.ListLock)
                {
                    result = _dataModel.Tally(oldCount);
                    pointList = _dataModel.PointList;
                }
                // An event is published when at least one list exists, so listeners must accept a
                // null for the other list.
                if (result != null || pointList != null)
                {
                    var dwae = new DataWindowDataEventArgs<IDataElement>(result, pointList, session);
                    dwae.EventSource = SourceType;
                    dwae.DataSourceName = DataSourceName;
                    _eventAggregator.GetEvent<WifiDataAlteredEvent>().Publish(dwae);
                }
            }
        }

        public override void ClearData()
        {
            // Unlike ClearDataCollections, this also publishes a clear event carrying the most
            // recent session.
            _dataModel.Clear();
            _eventAggregator.GetEvent<WifiDataWindowClearEvent>().Publish(new DataWindowAlteredEventArgs(DataSourceName, _recentSession));
        }

        /// <summary>
        /// Clears the data collections. Doesn't publish a clear event.
        /// </summary>
        public void ClearDataCollections()
        {
            _dataModel.Clear();
        }

        public StringBuilder GetDataSqlDumpOfSize(int max)
        {
            return _dataModel.GetDataSqlDumpOfSize(max);
        }

        public DataWindowElementCollection GetWifiDataContainer()
        {
            return _dataModel.DataWindowElementCollection;
        }

        public override void PlayDevice()
        {
            int numberOfDevices;
            // The count is taken before the model is cleared, so listeners learn how many devices
            // were in the window rather than zero.
            lock (_dataModel.DataWindowElementCollection.ListLock)
            {
              numberOfDevices = _dataModel.DataWindowElementCollection.Count;
            }
            // Moves the window start to the end-of-device playback marker before the contents are
            // dropped.
            _startDevice = MiscConstants.PlaybackMarkerOutDeviceEnd;
            _dataModel.Clear();
            
            PublishDataPlayedWithNothingLeft(numberOfDevices, _recentSession);
        }

        public override bool PlayFile(TimeSpan span)
        {
            int numberOfDevices;
            lock (_dataModel.DataWindowElementCollection.ListLock)
            {
            numberOfDevices = _dataModel.DataWindowElementCollection.Count;
            }
            // The start advances by the same span that is shed from the model, so the window
            // slides forward by that amount.
            _startDevice = _startDevice + span;
            // The double negation means the method returns whatever ShedOlder returns.
            bool aged = !_dataModel.ShedOlder(span);
            PublishDataPlayedWithNothingLeft(numberOfDevices, _recentSession);

            return !aged;
        }

        public void PlayFile()
        {
            int numberOfDevices;
            lock (_dataModel.DataWindowElementCollection.ListLock)
            {
            numberOfDevices = _dataModel.DataWindowElementCollection.Count;
            }
            // The event aggregator is handed to ShedAll, so the model can publish its own events
            // while shedding.
            _dataModel.ShedAll(DataSourceName, _eventAggregator);
            PublishDataPlayedWithNothingLeft(numberOfDevices, _recentSession);
        }

        public override void Reconfigure()
        {
            ISessionInfo session = _recentSession;
            // Because of the break, the loop body runs at most once, so it behaves like a null
            // check on the most recent session.
            while (session != null)
            {
                if (session.IsLive)
                {
                    // A live session keeps the window open to all devices, while a recorded
                    // session pins the start to that session's end.
                    _startDevice = MiscConstants.DataWindowHasAllDevices;
                }
                else
                {
                    _startDevice = session.End;
                }
                // Passes zero as the count, unlike the play methods, which pass the number of
                // elements held before the change.
                PublishDataPlayedWithNothingLeft(0, session);
                _dataModel.TrimToDevices(DataSourceName);
                break;
            }            
        }

        /// <summary>
        /// Refreshes the visual components of the window.
        /// </summary>
        public override void Refresh()
        {
            // The null check lets Refresh still publish its refresh event when no model is
            // present.
            if (_dataModel != null)
            {
                _dataModel.ShedAll(DataSourceName, _eventAggregator);
            }
            PublishDataWindowRefreshEvent();
        }

        public override void ResetTail()
        {
            _dataModel.ResetTail();
        }

        /// <summary>
        /// Rewinds the window by the passed span, counted back from the passed datetime.
        /// </summary>
        /// <param name="headTime">DateTime to rewind from.</param>
        /// <param name="rewindTimeSpan">TimeSpan to rewind by.</param>
        public override void Rewind(DateTime headTime, TimeSpan rewindTimeSpan)
        {
            // A default DateTime is treated as "no head time", and the whole rewind, including
            // both events, is skipped.
            if (headTime != default(DateTime))
            {
                // For example, a head time of 12:00:10 and a rewind span of 10 seconds put the
                // window start at 12:00:00.
                _startDevice = headTime - rewindTimeSpan;
                _dataModel.Rewind(rewindTimeSpan);
                _eventAggregator.GetEvent<WifiDataWindowAlteredEvent>().Publish(new DataWindowAlteredEventArgs(DataSourceName, _recentSession));

                List<IDataElement> cleanedUpData;
                lock (_dataModel.DataWindowElementCollection.ListLock)
                {
                    // Each element is cast to ChanalyzerAccessPoint and its Clone result is
                    // published, so listeners get the cloned objects rather than the items in the
                    // collection.
                    cleanedUpData = _dataModel.DataWindowElementCollection.Select(e => e as ChanalyzerAccessPoint).Select(e => (ChanalyzerAccessPoint)e.Clone()).Cast<IDataElement>().ToList();
                }
                DataWindowDataEventArgs<IDataElement> dwae = new DataWindowDataEventArgs<IDataElement>(cleanedUpData, _recentSession);
                dwae.EventSource = SourceType;
                dwae.DataSourceName = DataSourceName;
                _eventAggregator.GetEvent<WifiDataAlteredEvent>().Publish(dwae);
            }            
        }

        public override void PublishDataWindowAlteredEvent()
        {
            DataWindowAlteredEventArgs dwaea = new DataWindowAlteredEventArgs(DataSourceName, _recentSession);
            // Unlike the altered event that Rewind publishes, this one carries the current window
            // start.
            dwaea.SessionStart = _startDevice;

            _eventAggregator.GetEvent<WifiDataWindowAlteredEvent>().Publish(dwaea);

            List<IDataElement> cleanedUpData;
            lock (_dataModel.DataWindowElementCollection.ListLock)
            {
                cleanedUpData = _dataModel.DataWindowElementCollection.Select(e => e as ChanalyzerAccessPoint).Select(e => (ChanalyzerAccessPoint)e.Clone()).Cast<IDataElement>().ToList();
            }
            DataWindowDataEventArgs<IDataElement> dwae = new DataWindowDataEventArgs<IDataElement>(cleanedUpData, _recentSession);
            dwae.EventSource = SourceType;
            dwae.DataSourceName = DataSourceName;
            _eventAggregator.GetEvent<WifiDataAlteredEvent>().Publish(dwae);
        }

        /// <summary>
        /// Updates the head and span of the data window.  This allows us to know where the window thinks it ought to be.
        /// </summary>
        /// <param name="headTime">DateTime to be the new start of the window.</param>
        /// <param name="span">TimeSpan to reflect the new size of the window.</param>
        public override void UpdateTimes(DateTime headTime, TimeSpan span)
        {
            _startDevice = headTime;
            // The start is assigned before ResetExpectedEnd is called, and the span is replaced
            // only after that call.
            ResetExpectedEnd();
            _span = span;
        }
    }
}
