using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalnoVan.Diagnostics;
using RalnoVan.WiSpy;
using RalnoVan.Model.WiSpy;
using RalnoVan.Model.TimeWindow;


namespace RalnoVan.Model.TimeWindow
{
    /// <summary>
    /// Sweeps between the scratch tail and head times. ItsSweepTOD is the earliest bound, and
    /// rewinds and tail resets never go before it.
    /// </summary>
    public class DataWindowSweepCollection : LockingList<SweepData>, ICloneable, IDisposable
    {
        public DataWindowSweepCollection(DataStore dataStore, SweepDeviceManager sweepDeviceManager)
        {
            mstDataStore = dataStore;
            mstSweepDeviceManager = sweepDeviceManager;
        }

        private DataStore mstDataStore;
        private DateTime mvItsScratchSweepHeadTime;
        private DateTime mvItsScratchSweepTailTime;
        private DateTime mvItsSweepTOD = new DateTime();
        private SweepDeviceManager mstSweepDeviceManager;
        private TimeSpan mvItsTimeSpan;

        private DateTime ItsSweepTOD
        {
            get { return mvItsSweepTOD; }
            set { mvItsSweepTOD = value; }
        }

        public TimeSpan ItsTimeSpan
        {
            private get { return mvItsTimeSpan; }
            set { mvItsTimeSpan = value; }
        }

        public DateTime ItsHeadTime
        {
            get { return mvItsScratchSweepHeadTime; }
        }

        public void Dispose()
        {
            Clear();
        }

        /// <summary>
        /// When cloning this class, we'll set ourselves for exclusive access, then deep clone the sweeps to another list and return it. This will decouple the two lists so that we can work on the contents of the returned list without interfering with anything else (except ourselves when we need it, of course.)
        /// </summary>
        /// <returns>The cloned sweeps.</returns>
        public object Clone()
        {
            // Holds the lock so the list cannot change during the copy. Each sweep is cloned, so
            // the caller's list shares no sweeps with this one.
            lock (ItsDataLock)
            {
                return this.Select(CloneSweepData).ToList();
            }
        }

        /// <summary>
        /// Fill the list of sweeps with a number of sweeps relative to the current time.
        /// </summary>
        /// <param name="dataWindowTimeSpan"></param>
        public void Initialize(TimeSpan dataWindowTimeSpan)
        {
            Clear();
            // A store tail of MaxValue is treated as no start and replaced by now. A recording
            // starts with head and tail both at that time.
            ItsSweepTOD = mstDataStore.ItsSweepTailTime;
            if (ItsSweepTOD == DateTime.MaxValue)
            {
                ItsSweepTOD = DateTime.Now;
            }
            if (mstDataStore.ItsCurrentSessionIsLiveFlag)
            {
                mvItsScratchSweepHeadTime = DateTime.Now;
                mvItsScratchSweepTailTime = mvItsScratchSweepHeadTime - dataWindowTimeSpan;
            }
            else
            {
                mvItsScratchSweepHeadTime = ItsSweepTOD;
                mvItsScratchSweepTailTime = ItsSweepTOD;
            }
            QuerySweepData();
        }

        /// <summary>
        /// Move the head of the retrieval window (the more recent time bound) to a new time and pull fresh data from disk automatically.
        /// </summary>
        /// <param name="headTime"></param>
        /// <param name="span"> </param>
        public void MoveHeadAndQuery(DateTime headTime, TimeSpan span)
        {
            mvItsScratchSweepHeadTime = headTime;
            // A MinValue head would underflow on subtraction, so the tail equals the head.
            if (mvItsScratchSweepHeadTime > DateTime.MinValue)
                mvItsScratchSweepTailTime = mvItsScratchSweepHeadTime - span;
            else
                mvItsScratchSweepTailTime = mvItsScratchSweepHeadTime;
            Clear();
            QuerySweepData();
        }

        /// <summary>
        /// Reset the tail (earlier bound) of the query window and update the underlying sweep collection accordingly.
        /// </summary>
        public void ResetTailToStartTimeAndQuery()
        {
            mvItsScratchSweepTailTime = ItsSweepTOD;
            Clear();
            QuerySweepData();
        }

        /// <summary>
        /// Rewind the query window.  The body of the if statement checks to make sure we can time-travel to the past as much as we want.
        /// </summary>
        /// <param name="rewindTimeSpan">How far to rewind by.</param>
        public TimeSpan RewindAndQuery(TimeSpan rewindTimeSpan)
        {
            // Never rewinds before ItsSweepTOD. Going further collapses the window to the 1 ms
            // just after the start. An empty collection leaves a zero-width window at the new
            // head.
            if (mvItsScratchSweepHeadTime - rewindTimeSpan >= ItsSweepTOD)
            {
                mvItsScratchSweepHeadTime -= rewindTimeSpan;
                mvItsScratchSweepTailTime = mvItsScratchSweepHeadTime;
                if (Count > 0)
                {
                    mvItsScratchSweepTailTime -= ItsTimeSpan;
                    if (mvItsScratchSweepTailTime < ItsSweepTOD)
                    {
                        mvItsScratchSweepTailTime = ItsSweepTOD;
                    }
                }
            }
            else
            {
                mvItsScratchSweepHeadTime = ItsSweepTOD + TimeSpan.FromMilliseconds(1);
                mvItsScratchSweepTailTime = ItsSweepTOD;
            }
            Clear();
            QuerySweepData();
            // The result is at least 10 s. For example, a 3 s window reports 10 s.
            TimeSpan returnVal = mvItsScratchSweepHeadTime - mvItsScratchSweepTailTime;
            if (returnVal > TimeSpan.FromSeconds(10))
            {
                return returnVal;
            }
            else
            {
                return TimeSpan.FromSeconds(10);
            }
        }

        public void SetTimeSpanAndQuery(TimeSpan span)
        {
            mvItsScratchSweepTailTime = mvItsScratchSweepHeadTime - span;
            if (mvItsScratchSweepTailTime < ItsSweepTOD)
            {
                mvItsScratchSweepTailTime = ItsSweepTOD;
            }
            Clear();
            QuerySweepData();
        }

        /// <summary>
        /// Update the collection of sweeps from device data
        /// </summary>
        public void UpdateDeviceDataCollection()
        {
            // Queries only from the previous head to now and appends without clearing. Older
            // sweeps stay until DataWindow drops stale ones.
            mvItsScratchSweepTailTime = mvItsScratchSweepHeadTime;
            mvItsScratchSweepHeadTime = DateTime.Now;
            QuerySweepData();
        }

        /// <summary>
        /// Update the collection of sweeps from file data
        /// </summary>
        /// <param name="timeDelta"> </param>
        public Boolean UpdateFileDataCollection(TimeSpan timeDelta)
        {
            // Going past the manager's last sweep time moves the head to now and returns false.
            mvItsScratchSweepTailTime = mvItsScratchSweepHeadTime;
            mvItsScratchSweepHeadTime += timeDelta;
            if (mvItsScratchSweepHeadTime > mstSweepDeviceManager.ItsSweepHeadTime)
            {
                mvItsScratchSweepHeadTime = DateTime.Now;
                QuerySweepData();
                return false;
            }
            QuerySweepData();
            return true;
        }

        private static String BytesToString(byte[] rawData)
        {
            String readableData = BitConverter.ToString(rawData);
            return readableData.Replace("-", ""); 
        }

        /// <summary>
        /// Get the subset of sweep data in this collection as a SQL DUMP formatted string.
        /// </summary>
        /// <param name="max">Maximum number of items to get.</param>
        /// <returns></returns>
        public StringBuilder GetSqlDumpOfSize(int max)
        {
            lock (ItsDataLock)
            {
                StringBuilder returnValue = new StringBuilder();
                int numberOfSweepsAdded = 0;
                foreach (SweepData sweepData in this)
                {
                    // Each line reads "add sweep tick=-1 seconds=S millis=M sweep=HEX;" followed
                    // by CRLF. HEX is uppercase with no dashes, so bytes 0x0A, 0xFF give "0AFF". A
                    // max of zero or less never matches, so every sweep is written.
                    String strData = BytesToString(sweepData.ToArray());
                    returnValue.Append("add sweep ");
                    returnValue.Append("tick=");
                    returnValue.Append(-1);
                    returnValue.Append(" seconds=");
                    returnValue.Append(sweepData.ItsSecond);
                    returnValue.Append(" millis=");
                    returnValue.Append(sweepData.ItsMillisecond);
                    returnValue.Append(" sweep=");
                    returnValue.Append(strData);
                    returnValue.Append(";\r\n");
                    numberOfSweepsAdded += 1;
                    if (numberOfSweepsAdded == max)
                        break;
                }
                return returnValue;
            }
        }

        private void QuerySweepData()
        {
            lock (this)
            {
                // With no sweeps in the manager the collection is left unchanged. Otherwise
                // results are appended, so callers clear first when replacing.
                if (mstSweepDeviceManager.SweepCount == 0)
                    return;
                IEnumerable<SweepData> sweepData = mstSweepDeviceManager.GetSweepDataBetweenTimes(mvItsScratchSweepTailTime, mvItsScratchSweepHeadTime);
                AddRange(sweepData);
                // If no start time is known yet, the first result sets it to the first sweep and
                // moves both bounds to the last sweep.
                if (Count > 0 && ItsSweepTOD == DateTime.MinValue)
                {
                    ItsSweepTOD = this[0].ItsTimestamp;
                    mvItsScratchSweepTailTime = this[Count - 1].ItsTimestamp;
                    mvItsScratchSweepHeadTime = this[Count - 1].ItsTimestamp;
                }
            }
        }

        private static SweepData CloneSweepData(SweepData old)
        {
            return (SweepData)old.Clone();
        }
    }
}
