/*
 * Holds the sweeps whose timestamps fall in a half-open [start, end) window copied from
 * IncomingSweepCollection, as the LockingList that DataWindow reads. Each positioning method moves
 * MyStartTime and MyEndTime and then calls Query, which copies matching sweeps in timestamp order
 * under the incoming collection's lock. The ...AndQuery methods clear first and rebuild the list,
 * while the Update methods append only the newly elapsed slice. MyAllStartTime is the earliest
 * reachable time and bounds rewinds and span changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using RalnoVan.Diagnostics;
using RalnoVan.WiSpy;
using log4net;

namespace RalnoVan.Controller {
    public sealed class DataWindowSweepCollection : LockingList<SweepData>, ICloneable, IDisposable {
        private static ILog _log;
        /// <summary>
        /// Earliest time the window may reach back to.
        /// </summary>
        private DateTime _allStartTime;
        private DateTime _endTime;
        private DateTime _startTime;

        public DataWindowSweepCollection() {
            Initialize();
        }

        private DateTime MyAllStartTime {
            get {
                return _allStartTime;
            }
            set {
                _allStartTime = value;
            }
        }

        private static ILog Logger {
            get {
                if (_log == null) {
                    log4net.Config.XmlConfigurator.Configure();
                    _log = LogManager.GetLogger("DataWindowSweepCollection");
                }

                return _log;
            }
        }

        private DateTime MyEndTime {
            get {
                return _endTime;
            }
            set {
                _endTime = value;
            }
        }

        private DateTime MyStartTime {
            get {
                return _startTime;
            }
            set {
                _startTime = value;
            }
        }

        public void Dispose() {
            Clear();
        }


        /// <summary>
        /// Produces a plain List&lt;SweepData&gt; of cloned items, which DataWindow casts back to
        /// List.
        /// </summary>
        public object Clone() {
            lock (MyDataLock) {
                return this.Select(item => (SweepData)item.Clone()).ToList();
            }
        }

        /// <summary>
        /// One INSERT statement per sweep, up to max rows. Because count is tested after
        /// incrementing, a max of 0 or less never matches and every sweep is written.
        /// </summary>
        public StringBuilder GetSqlDumpOfSize(int max) {
            lock (MyDataLock) {
                var sb = new StringBuilder();
                var count = 0;
                foreach (var sd in this) {
                    var scanStr = WiSpyLogger.ByteArrayToString(sd.ToArray());

                    sb.Append("INSERT INTO scan_element (scan_time, scan_fw_counter, scan_dc_counter, ")
                        .Append("leading_german_time, lagging_german_time, ")
                        .Append("time_resolution, num_amplitude_samples, amplitude_samples) VALUES (")
                        .Append(-1).Append(", ")
                        .Append(sd.MySecond).Append(", ")
                        .Append(sd.MyMillisecond).Append(", ")
                        .Append(scanStr).Append(");\n");
                    count++;
                    if (count == max) {
                        break;
                    }
                }
                return sb;
            }
        }

        /// <summary>
        /// The earliest time defaults to now, or to the first incoming sweep when data exists. With
        /// an active device the window ends now and reaches back by DataWindow's span; otherwise it
        /// collapses to an empty window at the earliest time.
        /// </summary>
        public void Initialize() {
            this.Clear();
            MyAllStartTime = DateTime.Now;
            if (IncomingSweepCollection.Instance.IsInitialized) {
                if (IncomingSweepCollection.Instance.MySweepData.Count > 0) {
                    MyAllStartTime = IncomingSweepCollection.Instance.MySweepData[0].MyTimestamp;
                }
            }

            if (WiSpyDeviceManager.Instance.MyActiveDevice != null) {
                MyEndTime = DateTime.Now;
                MyStartTime = MyEndTime - DataWindow.Instance.MyTimeSpan;
            } else {
                MyEndTime = MyAllStartTime;
                MyStartTime = MyAllStartTime;
            }
        }

        /// <summary>
        /// Subtracting span from DateTime.MinValue would fall below the DateTime range and throw,
        /// so a MinValue head gives a zero-width window.
        /// </summary>
        public void MoveHeadAndQuery(DateTime headTime, TimeSpan span) {
            MyEndTime = headTime;
            if (MyEndTime > System.DateTime.MinValue) {
                MyStartTime = MyEndTime - span;
            } else {
              MyStartTime = MyEndTime;
            }
            Clear();
            Query();
        }

        public void ResetTailToStartTimeAndQuery() {
            MyStartTime = MyAllStartTime;
            Clear();
            Query();
        }

        /// <summary>
        /// Rewind the end by the given amount when that stays at or after the earliest time. In
        /// auto mode the start trails the end by the window width, clamped to the earliest time, or
        /// equals the end if the list is empty. In manual mode the start is the earliest time.
        /// </summary>
        public TimeSpan RewindAndQuery(TimeSpan rewindTimeSpan) {
            if ((MyEndTime - rewindTimeSpan) >= MyAllStartTime)
            {
                MyEndTime = MyEndTime - rewindTimeSpan;
                if (DataWindow.Instance.AutoMode) {
                    MyStartTime = MyEndTime;
                    if (Count != 0) {
                        MyStartTime = MyStartTime - DataWindow.Instance.MyTimeSpan;
                        if (MyStartTime < MyAllStartTime) {
                            MyStartTime = MyAllStartTime;
                        }
                    }
                } else {
                    MyStartTime = MyAllStartTime;
                }
            } else {
                // Rewinding past the beginning puts the end 1 ms after the earliest time, so the
                // half-open query can still include a sweep stamped exactly at that time.
                MyEndTime = MyAllStartTime + TimeSpan.FromMilliseconds(1);
                MyStartTime = MyAllStartTime;
            }

            Clear();
            Query();

            // The reported span is at least 10 s, which DataWindow uses as its auto-mode width.
            TimeSpan ret = (MyEndTime - MyStartTime);
            if (ret > TimeSpan.FromSeconds(10)) {
                return ret;
            }
            return TimeSpan.FromSeconds(10);
        }
             
        /// <summary>
        /// The start is clamped so a span longer than the available data begins at the earliest
        /// time.
        /// </summary>
        public void SetTimeSpanAndQuery(TimeSpan span) {
            MyStartTime = MyEndTime - span;
            if (MyStartTime < MyAllStartTime) {
                MyStartTime = MyAllStartTime;
            }
            Clear();
            Query();
        }

        /// <summary>
        /// Nothing is cleared: the slice from the old end to now is appended. Because ranges are
        /// half-open, consecutive slices do not repeat a sweep.
        /// </summary>
        public void UpdateDeviceDataCollection() {
            MyStartTime = MyEndTime;
            MyEndTime = DateTime.Now;
           
            Query();
        }

        /// <summary>
        /// Advances by timeDelta; an end past now is clamped to now, and false signals that
        /// playback has caught up.
        /// </summary>
        public bool UpdateFileDataCollection(TimeSpan timeDelta) {
            MyStartTime = MyEndTime;
            MyEndTime = MyEndTime + timeDelta;
            if (MyEndTime > System.DateTime.Now) {
                MyEndTime = System.DateTime.Now;
                Query();
                return false;
            }

            Query();
            return true;
        }

        /// <summary>
        /// Does nothing until the incoming collection is initialized. The filter and copy run under
        /// the incoming lock so that collection cannot change mid-query; an
        /// InvalidOperationException is logged rather than propagated.
        /// </summary>
        private void Query() {
            if (!IncomingSweepCollection.Instance.IsInitialized) {
                return;
            }

            try {
                List<SweepData> newRange;
                lock (IncomingSweepCollection.MySweepDataLock) {
                    newRange = new List<SweepData>(IncomingSweepCollection.Instance.MySweepData
                        .Where(s => s.MyTimestamp >= MyStartTime)
                        .Where(s => s.MyTimestamp < MyEndTime)
                        .OrderBy(s => s.MyTimestamp));
                    AddRange(newRange);
                }

            } catch (InvalidOperationException ex) {
                Logger.Warn(ex.ToString());
            }

            // With an unset earliest time, it is taken from the first sweep held, and the window
            // collapses to the last sweep's time so later updates continue from there.
            if (Count > 0 && MyAllStartTime == DateTime.MinValue) {
                MyAllStartTime = this[0].MyTimestamp;

                MyStartTime = this[Count - 1].MyTimestamp;
                MyEndTime = this[Count - 1].MyTimestamp;
            }
        }
    }
}
