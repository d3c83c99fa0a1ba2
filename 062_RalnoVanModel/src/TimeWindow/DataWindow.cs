/*
 * Keeps a sliding time window, a head time and a span, over two kinds of data, spectrum sweeps and
 * Wi-Fi records. It hands each query to a sweep collection and a Wi-Fi collection and tells
 * listeners what changed. Live playback moves the head to the current time, file playback moves it
 * forward by a step, and Rewind, UpdateTimes and Reconfigure move it to a new place. After each
 * sweep update, the sweeps added since a saved count are reported. Sweeps that fall outside the
 * span are trimmed from the front. Events carry the data store's session tag so listeners can
 * ignore data from an older session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalnoVan.Diagnostics;
using RalnoVan.Model.Wifi;
using RalnoVan.Wifi;
using RalnoVan.WiSpy;
using RalnoVan.Model.WiSpy;
using RalnoVan.Settings;

namespace RalnoVan.Model.TimeWindow
{
    public partial class DataWindow
    {

        /// <summary>
        /// How long to keep the data? Defaults to 10 seconds...
        /// </summary>
        private TimeSpan mvItsTimeSpan = TimeSpan.FromSeconds(10);
        private DataStore mstDataStore;

        /// <summary>
        /// Public event fields that listeners register on: window moved or resized, Wi-Fi set
        /// replaced, and sweeps added or removed.
        /// </summary>
        public RegisteredEventHandler<DataWindowAlteredEventArgs> DataWindowAlteredEvent = new RegisteredEventHandler<DataWindowAlteredEventArgs>();
        public RegisteredEventHandler<DataWindowDataEventArgs<IWifiData>> NetworkDataAlteredEvent = new RegisteredEventHandler<DataWindowDataEventArgs<IWifiData>>();
        public RegisteredEventHandler<DataWindowDataEventArgs<SweepData>> WispyDataAlteredEvent = new RegisteredEventHandler<DataWindowDataEventArgs<SweepData>>();

        /// <summary>
        /// Sum of the sweeps in the window and the Wi-Fi records in the current container.
        /// </summary>
        public int ItsDataCount
        {
            get { return ItsSweepCount + ItsPacketCount; }
        }

        private DataWindowSweepCollection mstDataWindowSweepCollection;
        private DataWindowWifiCollection mstDataWindowWifiCollection;

        private DateTime mvHeadTime;

        private Logger mstLogger;

        public DataWindow(DataStore dataStore, DataWindowSweepCollection sweepCollection, DataWindowWifiCollection wifiCollection)
        {
            mstDataStore = dataStore;
            mstDataWindowSweepCollection = sweepCollection;
            mstDataWindowWifiCollection = wifiCollection;
            mstLogger = new Logger(this);
        }

        /// <summary>
        /// Number of packets in the Wi-Fi data container.
        /// </summary>
        private Int32 ItsPacketCount
        {
            // Reads the container held at this moment, which ExecuteQuery replaces, so the count
            // always refers to the latest query result.
            get { return mstDataWindowWifiCollection.ItsWifiDataContainer.ItsWifiDataInfoList.Count; }
        }

        public TimeSpan ItsNetworkDataTimeDelta
        {
            get
            {
                try
                {
                    if (ItsPacketCount > 0)
                    {
                        // Last entry's timestamp minus the first entry's, which is the covered
                        // duration when entries are in time order; an empty list gives zero.
                        return mstDataWindowWifiCollection.ItsWifiDataContainer.ItsWifiDataInfoList[ItsPacketCount - 1].ItsTimestamp
                                - mstDataWindowWifiCollection.ItsWifiDataContainer.ItsWifiDataInfoList[0].ItsTimestamp;
                    }
                }
                catch (NullReferenceException e)
                {
                    // Null-reference and index exceptions are logged as warnings and the delta
                    // falls back to zero rather than failing the caller.
                    mstLogger.Warn(e.Message);
                }
                catch (IndexOutOfRangeException e)
                {
                    mstLogger.Warn(e.Message);
                }
                return TimeSpan.Zero;
            }
        }
        
        public int ItsSessionTag
        {
            get { return mstDataStore.ItsSessionTag; }
        }

        public Int32 ItsSweepCount
        {
            get { return mstDataWindowSweepCollection.Count; }
        }

        private TimeSpan SweepDataTimeDelta
        {
            get
            {
                try
                {
                    if (ItsSweepCount > 0)
                    {
                        // RemoveStaleSweeps calls this again after each removal, so it must
                        // reflect the collection's current first and last entries.
                        return mstDataWindowSweepCollection[ItsSweepCount - 1].ItsTimestamp - mstDataWindowSweepCollection[0].ItsTimestamp;
                    }
                }
                catch (IndexOutOfRangeException e)
                {
                    mstLogger.Warn(e.Message);
                }
                catch (NullReferenceException e)
                {
                    mstLogger.Warn(e.Message);
                }
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// The most recent time from which we are fetching data.
        /// </summary>
        public DateTime ItsHeadTime
        {
            get { return mvHeadTime; }
            private set { mvHeadTime = value; }
        }

        /// <summary>
        /// This is the earliest time from which we are fetching data, i.e. the back end of the "sliding window"
        /// </summary>
        public DateTime ItsTailTime
        {
            get
            {
                // Subtracting the span from a head closer than one span to DateTime.MinValue would
                // throw. In that case the tail is reported as DateTime.MaxValue, which lies after
                // the head; for example, the default head of MinValue with a 10 s span gives
                // MaxValue.
                if (ItsHeadTime >= (DateTime.MinValue + ItsTimeSpan))
                {
                    return ItsHeadTime - ItsTimeSpan;
                }
                else
                {
                    return DateTime.MaxValue;
                }
            }
        }
        
        /// <summary>
        /// The timespan between ItsHeadTime and ItsTailTime. This is the length of the sliding window.
        /// </summary>
        public TimeSpan ItsTimeSpan
        {
            get
            { return mvItsTimeSpan; }
            private set 
            { 
                // A zero or negative span is rejected before any state changes, so callers such as
                // UpdateTimes throw before querying.
                if (value <= TimeSpan.Zero)
                    throw new ArgumentOutOfRangeException("Data window must be at least one millisecond wide.");
                mvItsTimeSpan = value;
                // The sweep collection keeps its own copy, which RewindAndQuery uses to place its
                // tail, and the value is also written back to Settings so Reconfigure reads it
                // again.
                mstDataWindowSweepCollection.ItsTimeSpan = value;
                Settings.Settings.TimeSpan = mvItsTimeSpan;
            }
        }

        public delegate void DataHandlerDelegate(List<SweepData> sweepData);

        

        public void InvokeTimeSpanAlteredEvent()
        {
            // Raises the window event with the current span, without moving or re-querying
            // anything.
            DataWindowAlteredEvent.Raise(this, new DataWindowAlteredEventArgs(ItsTimeSpan, mstDataStore.ItsSessionTag));
        }

        public void ClearDataCollections()
        {
            mstDataWindowSweepCollection.Clear();
            mstDataWindowWifiCollection.Clear();
        }

        public List<SweepData> GetSweepCollectionClone()
        {
            // Returns a deep copy taken under the collection's lock, so the caller can read it
            // while playback keeps changing the window.
            return (List<SweepData>)mstDataWindowSweepCollection.Clone();
        }

        public WifiDataContainer GetWifiDataContainer()
        {
            // The container is replaced on every ExecuteQuery and emptied by Clear, so a reference
            // kept from here can be emptied or go out of date.
            return mstDataWindowWifiCollection.ItsWifiDataContainer;
        }

        /// <summary>
        /// Updates items within the head and tail of the "sliding window' of all possible data.
        /// </summary>
        /// <param name="headTime">new head time</param>
        public void MoveHeadIPad(DateTime headTime)
        {

            // The Wi-Fi query below uses the current ItsTailTime and ItsHeadTime. headTime moves
            // both the sweep window and the Wi-Fi window.
            ItsHeadTime = headTime;
            // Empties the old container in place before the query replaces it, so anyone still
            // holding it sees it empty. No events are raised by this method.
            mstDataWindowWifiCollection.Clear();

            /* Sweep data */
            mstDataWindowSweepCollection.MoveHeadAndQuery(headTime, ItsTimeSpan);
            
            /* Network data */
            mstDataWindowWifiCollection.ExecuteQuery(ItsTailTime, ItsHeadTime);
            // The Wi-Fi query uses ItsTailTime, which derives from the head set above and the
            // current span.
            return;
        }

        public void PlayNetworkDeviceData()
        {
            // Live Wi-Fi playback moves the head to now, re-queries the whole window and sends the
            // full header list, not a delta.
            ItsHeadTime = DateTime.Now;
            mstDataWindowWifiCollection.ExecuteQuery(ItsTailTime, ItsHeadTime);
            InvokeNetworkDataAlteredEvent();
        }

        public void PlayNetworkFileData()
        {
            mstDataWindowWifiCollection.ExecuteQuery(ItsTailTime, ItsHeadTime);
            InvokeNetworkDataAlteredEvent();
        }

        public void PlaySweepDeviceData()
        {
            ItsHeadTime = DateTime.Now;
            // The count before the update lets the event report only the sweeps appended since,
            // because UpdateDeviceDataCollection adds to the list without clearing it.
            int oldCount = ItsSweepCount;
            mstDataWindowSweepCollection.UpdateDeviceDataCollection();
            InvokeWispyDataAlteredEvent(oldCount);
        }

        public bool PlaySweepFileData(TimeSpan span)
        {
            ItsHeadTime += span;
            int oldCount = ItsSweepCount;
            // UpdateFileDataCollection returns false once the head passes the last recorded sweep.
            // The value returned here equals that result: true while file data remains and false
            // at its end.
            bool fileNeedsToBeClosed =  ! mstDataWindowSweepCollection.UpdateFileDataCollection(span);
            InvokeWispyDataAlteredEvent(oldCount);
            return fileNeedsToBeClosed ? false : true;
        }

        /// <summary>
        /// Use this method to react to external factors that require data to be re-assessed and 
        /// potentially re-extracted, e.g. changes to the time window.
        /// </summary>
        public void Reconfigure()
        {
            // A live session anchors the head at now, and a recorded one at the data store's sweep
            // tail time.
            if (mstDataStore.ItsCurrentSessionIsLiveFlag)
                ItsHeadTime = DateTime.Now;
            else
                ItsHeadTime = mstDataStore.ItsSweepTailTime;

            // The span is read from Settings and assigned through the setter, which checks it and
            // passes it to the sweep collection before Initialize clears and re-queries.
            ItsTimeSpan = Settings.Settings.TimeSpan;
            mstDataWindowSweepCollection.Initialize(ItsTimeSpan);
            // A starting count of zero reports every sweep now in the window as added.
            InvokeWispyDataAlteredEvent(0);
            // Wi-Fi data is only cleared here, not queried, so the event sends whatever the
            // cleared container holds.
            mstDataWindowWifiCollection.Clear();
            InvokeNetworkDataAlteredEvent();
        }

        public void ResetTail()
        {
            // Only the sweep tail moves back to the recording start; the Wi-Fi query still uses
            // this window's unchanged head and span. No event is raised.
            mstDataWindowSweepCollection.ResetTailToStartTimeAndQuery();
            mstDataWindowWifiCollection.Clear();
            mstDataWindowWifiCollection.ExecuteQuery(ItsTailTime, ItsHeadTime);
        }

        /// <summary>
        /// Move the data window backwards in time to retrieve historic data.  
        /// </summary>
        /// <param name="rewindTimeSpan">The amount of time to rewind.  Should generally be several times the length of the data window for the rewind to be useful.</param>
        public void Rewind(TimeSpan rewindTimeSpan)
        {
            // The head follows the sweep collection's head, which stops at the recording start
            // when the rewind would go past it.
            mstDataWindowSweepCollection.RewindAndQuery(rewindTimeSpan);
            // The TimeSpan returned by RewindAndQuery is not used; only the resulting head is
            // copied, and the span stays the same.
            ItsHeadTime = mstDataWindowSweepCollection.ItsHeadTime;
            mstDataWindowWifiCollection.Clear();
            mstDataWindowWifiCollection.ExecuteQuery(ItsTailTime, ItsHeadTime);
            DataWindowAlteredEvent.Raise(this, new DataWindowAlteredEventArgs(ItsTimeSpan, mstDataStore.ItsSessionTag));
            
        }

        public void UpdateTimes(DateTime headTime, TimeSpan span)
        {
            ItsHeadTime = headTime;
            // Setting the span runs its check first, so a zero or negative span throws before the
            // head change reaches either collection, though ItsHeadTime has already been updated.
            ItsTimeSpan = span;
            mstDataWindowSweepCollection.MoveHeadAndQuery(headTime, span);
            mstDataWindowWifiCollection.Clear();
            mstDataWindowWifiCollection.ExecuteQuery(ItsTailTime, ItsHeadTime);
            DataWindowAlteredEvent.Raise(this, new DataWindowAlteredEventArgs(ItsTimeSpan, mstDataStore.ItsSessionTag));
        }

        public StringBuilder GetSweepSqlDumpOfSize(int max)
        {
            // The sweep collection stops after max sweeps. A max of zero or less never equals the
            // running count, so every sweep is written.
            return mstDataWindowSweepCollection.GetSqlDumpOfSize(max);
        }

        private List<SweepData> GetSweepsLaterThan(int sweepCount, List<SweepData> sweepsRemoved)
        {
            // Copies the sweeps from index sweepCount to the end; for example, an old count of 5
            // and a new count of 8 gives indices 5, 6 and 7. If the count did not grow, the
            // argument is returned, which is null from the only caller.
            if (ItsSweepCount > sweepCount)
            {
                sweepsRemoved = new List<SweepData>(ItsSweepCount - sweepCount); // presizing for performance sake
                for (int i = sweepCount; i < ItsSweepCount; i++)
                    sweepsRemoved.Add(mstDataWindowSweepCollection[i]);
            }
            return sweepsRemoved;
        }
      
        private List<SweepData> RemoveStaleSweeps(List<SweepData> sweepsRemoved)
        {
            if (SweepDataTimeDelta > ItsTimeSpan)
            {
                sweepsRemoved = new List<SweepData>();
                // Removes from the front until first-to-last spans no more than the window. For
                // example, with a 10 s span and sweeps at 0, 4 and 12 s, the sweep at 0 goes
                // (delta 12), then the delta is 8 and the loop stops. Returns null when nothing is
                // removed.
                while (SweepDataTimeDelta > ItsTimeSpan)
                {
                    sweepsRemoved.Add(mstDataWindowSweepCollection[0]);
                    mstDataWindowSweepCollection.RemoveAt(0);
                }
            }
            return sweepsRemoved;
        }

        private void InvokeNetworkDataAlteredEvent()
        {
            NetworkDataAlteredEvent.Raise(this, new DataWindowDataEventArgs<IWifiData>(mstDataWindowWifiCollection.ItsWifiDataContainer.ItsWifiDataHeaderList.ToList(), mstDataStore.ItsSessionTag));
        }

        private void InvokeWispyDataAlteredEvent(int sweepCount)
        {
            List<SweepData> sweepsAdded = null;
            List<SweepData> sweepsRemoved = null;

            // Added sweeps are collected before stale ones are removed because removing from index
            // 0 shifts every index. A sweep that is both new and already stale therefore appears
            // in both lists.
            sweepsAdded = GetSweepsLaterThan(sweepCount, sweepsAdded);
            sweepsRemoved = RemoveStaleSweeps(sweepsRemoved);
            // The event fires only if something was added or removed.
            if (sweepsAdded != null || sweepsRemoved != null)
                WispyDataAlteredEvent.Raise(this, new DataWindowDataEventArgs<SweepData>(sweepsAdded, sweepsRemoved, mstDataStore.ItsSessionTag));
        }
    }
}
