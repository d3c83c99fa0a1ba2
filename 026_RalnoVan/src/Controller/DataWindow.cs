/*
 * Keeps a sliding time window over two data sets: sweep records in a DataWindowSweepCollection and
 * network records in a DataWindowWifiCollection, shared through the static Instance. The Play
 * methods pull newer records into the collections. They compare counts before and after, then
 * raise WispyDataAlteredEvent with the added and trimmed sweeps, or NetworkDataAlteredEvent with
 * the wifi header list. MoveHead, Rewind, SetTimeSpan and ResetTail reposition both collections
 * and query them again. MyTimeSpan is the window width: in AutoMode it grows to fit the data,
 * otherwise it is saved to settings and old sweeps are trimmed from the front.
 */
using System;
using System.Collections.Generic;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.Wifi;
using RalnoVan.Properties;
using RalnoVan.WiSpy;
using log4net;

namespace RalnoVan.Controller {
    public sealed class DataWindow : IDisposable {
        /// <summary>
        /// Sweeps inside the window, read oldest first: head and tail properties use index Count-1
        /// and index 0.
        /// </summary>
        private DataWindowSweepCollection _wispyDataCollection;
        private bool _autoMode = false;
        private static ILog _log;
        private DataWindowWifiCollection _networkDataCollection;
        /// <summary>
        /// Window width; Initialize replaces this default from settings or auto-mode rules.
        /// </summary>
        private TimeSpan _timeSpan = TimeSpan.FromSeconds(10);

        public delegate void DataHandlerDelegate(List<SweepData> sweepData);

        public RegisteredEventHandler<DataWindowDataEventArgs<IWifiData>> NetworkDataAlteredEvent = new RegisteredEventHandler<DataWindowDataEventArgs<IWifiData>>();
        public RegisteredEventHandler<TimeSpanAlteredEventArgs> TimeSpanAlteredEvent = new RegisteredEventHandler<TimeSpanAlteredEventArgs>();
        public RegisteredEventHandler<DataWindowDataEventArgs<SweepData>> WispyDataAlteredEvent = new RegisteredEventHandler<DataWindowDataEventArgs<SweepData>>();

        /// <summary>
        /// _instance is assigned before Initialize because the DataWindowSweepCollection
        /// constructor, run from Initialize, reads DataWindow.Instance.MyTimeSpan. The first
        /// instance built, the one made by the static field initializer, becomes Instance; later
        /// instances initialize but do not replace it.
        /// </summary>
        public DataWindow() {
            if (_instance == null) {
                _instance = this;
            }
            Initialize();
        }

        private static DataWindow _instance = new DataWindow();

        /// <summary>
        /// Saves the flag to settings. When auto mode is switched on while a device is active, the
        /// player span becomes the time since the oldest incoming sweep, at least 10 s: a tail 4 s
        /// old gives 10 s, one 30 s old gives 30 s.
        /// </summary>
        public bool AutoMode {
            get {
                return _autoMode;
            }

            set {
                _autoMode = value;
                Settings.Default.AutoMode = value;
                if (value) {
                    if (WiSpyDeviceManager.Instance.MyActiveDevice != null) {
                        TimeSpan tsInHeadroom = TimeSpan.FromSeconds(10);
                        TimeSpan deltaToTail = (DateTime.Now - IncomingSweepCollection.Instance.MyTailTime);
                        if (deltaToTail < tsInHeadroom) {
                            deltaToTail = tsInHeadroom;
                        }
                        DataPlayer.Instance.SetTimeSpan(deltaToTail);                    
                    } 
                }
            }
        }

        public static DataWindow Instance {
            get {
                return _instance;
            }
        }

        public int MyDataCount {
            get {
                return MySweepCount + MyNetworkCount;
            }
        }

        /// <summary>
        /// If only one collection is empty, its MinValue head and MaxValue tail lose both
        /// comparisons, so the delta comes from the non-empty collection alone.
        /// </summary>
        public TimeSpan MyDataTimeDelta {
            get {
                if (MySweepCount == 0 && MyNetworkCount == 0) {
                    return TimeSpan.Zero;
                }
                else {
                    return (MyHeadTime - MyTailTime);
                }
            }
        }

        /// <summary>
        /// An empty collection reports DateTime.MinValue, so it never wins here.
        /// </summary>
        public DateTime MyHeadTime {
            get {
                if (MyNetworkHeadTime > MySweepHeadTime) {
                    return MyNetworkHeadTime;
                }
                else {
                    return MySweepHeadTime;
                }
            }
        }

        /// <summary>
        /// log4net is configured lazily on first use.
        /// </summary>
        private static ILog Logger {
            get {
                if (_log == null) {
                    log4net.Config.XmlConfigurator.Configure();
                    _log = LogManager.GetLogger("DataWindow");
                }

                return _log;
            }
        }

        private int MyNetworkCount {
            get {
                return _networkDataCollection.MyWifiDataContainer.MyWifiDataInfoList.Count;
            }
        }

        /// <summary>
        /// Span from the first to the last network record; any exception is logged and reported as
        /// zero.
        /// </summary>
        public TimeSpan MyNetworkDataTimeDelta {
            get {
                try {
                    if (MyNetworkCount > 0) {
                        return (_networkDataCollection.MyWifiDataContainer.MyWifiDataInfoList[MyNetworkCount - 1].MyTimestamp - _networkDataCollection.MyWifiDataContainer.MyWifiDataInfoList[0].MyTimestamp);
                    }
                    else {
                        return TimeSpan.Zero;
                    }
                } catch (Exception ex) {
                    Logger.Warn(ex.ToString());
                    return TimeSpan.Zero;
                }
            }
        }

        /// <summary>
        /// MinValue and MaxValue in these two sentinels keep an empty network collection from
        /// winning the head or tail comparisons.
        /// </summary>
        private DateTime MyNetworkHeadTime {
            get {
                if (MyNetworkCount > 0) {
                    return _networkDataCollection.MyWifiDataContainer.MyWifiDataInfoList[MyNetworkCount - 1].MyTimestamp;
                }
                else {
                    return DateTime.MinValue;
                }
            }
        }

        private DateTime MyNetworkTailTime {
            get {
                if (MyNetworkCount > 0) {
                    return _networkDataCollection.MyWifiDataContainer.MyWifiDataInfoList[0].MyTimestamp;
                }
                else {
                    return DateTime.MaxValue;
                }
            }
        }

        public int MySweepCount {
            get {
                return _wispyDataCollection.Count;
            }
        }

        /// <summary>
        /// Same first-to-last span for sweeps, also reporting zero on empty data or an exception.
        /// </summary>
        public TimeSpan MySweepDataTimeDelta {
            get {
                try {
                    if (MySweepCount > 0) {
                        return (_wispyDataCollection[MySweepCount - 1].MyTimestamp - _wispyDataCollection[0].MyTimestamp);
                    }
                    else {
                        return TimeSpan.Zero;
                    }
                } catch (Exception ex) {
                    Logger.Warn(ex.ToString());
                    return TimeSpan.Zero;
                }
            }
        }

        private DateTime MySweepHeadTime {
            get {
                if (MySweepCount > 0) {
                    return _wispyDataCollection[MySweepCount - 1].MyTimestamp;
                }
                else {
                    return DateTime.MinValue;
                }
            }
        }

        private DateTime MySweepTailTime {
            get {
                if (MySweepCount > 0) {
                    return _wispyDataCollection[0].MyTimestamp;
                }
                else {
                    return DateTime.MaxValue;
                }
            }
        }

        /// <summary>
        /// Earliest of the two tails; with both collections empty it returns DateTime.MaxValue.
        /// </summary>
        public DateTime MyTailTime {
            get {
                if (MySweepTailTime < MyNetworkTailTime) {
                    return MySweepTailTime;
                }
                else {
                    return MyNetworkTailTime;
                }
            }
        }

        /// <summary>
        /// A zero or negative span throws. The value is saved to settings only outside auto mode,
        /// so widths chosen automatically do not overwrite the saved manual width.
        /// </summary>
        public TimeSpan MyTimeSpan {
            get {
                return _timeSpan;
            }

            private set {
                if (value <= TimeSpan.Zero) {
                    throw new ArgumentOutOfRangeException("DataWindow.MyTimeSpan - setting without a moveHead time");
                }

                _timeSpan = value;

                if (!AutoMode) {
                    Settings.Default.TimeSpan = value;
                }
            }
        }

        public void InvokeTimeSpanAlteredEvent() {
            TimeSpanAlteredEvent.Raise(this, new TimeSpanAlteredEventArgs(MyTimeSpan));
        }

        public void Dispose() {
            _wispyDataCollection.Dispose();
            _networkDataCollection.Dispose();
        }

        public void ClearDataCollections() {
            _wispyDataCollection.Clear();
            _networkDataCollection.Clear();
        }

        /// <summary>
        /// Returns per-item clones under the collection lock, so callers can iterate without
        /// holding it.
        /// </summary>
        public List<SweepData> GetSweepCollectionClone() {
            return (List<SweepData>)_wispyDataCollection.Clone();
        }        

        public System.Text.StringBuilder GetSweepSqlDumpOfSize(int max) {
            return _wispyDataCollection.GetSqlDumpOfSize(max);
        }

        public WifiDataContainer GetWifiDataContainer() {
            return _networkDataCollection.MyWifiDataContainer;
        }

        /// <summary>
        /// AutoMode is read first because the MyTimeSpan setter checks it to decide whether to
        /// save. The span must be set before the sweep collection is built or reinitialized, since
        /// that step reads DataWindow.Instance.MyTimeSpan. The events get an old count of 0, so
        /// everything now held is reported as added.
        /// </summary>
        public void Initialize() {
            this.AutoMode = Properties.Settings.Default.AutoMode;

            if (this.AutoMode == false) {
                this.MyTimeSpan = Properties.Settings.Default.TimeSpan;
            } else {
                this.MyTimeSpan = TimeSpan.FromSeconds(10);
                if (WiSpyDeviceManager.Instance.MyActiveDevice != null) {
                    if (this.MyTimeSpan < IncomingSweepCollection.Instance.MyTimeSpan) {
                        this.MyTimeSpan = IncomingSweepCollection.Instance.MyTimeSpan;
                    }
                }
            }

            if (_wispyDataCollection != null) {
                _wispyDataCollection.Initialize();
            } else {
                _wispyDataCollection = new DataWindowSweepCollection();
            }
            UpdateWispyDataAlteredEvent(0);

            if (_networkDataCollection != null) {
                _networkDataCollection.Initialize();
            }
            else {
                _networkDataCollection = new DataWindowWifiCollection();
            }
            DispatchNetworkDataAlteredEvent(0);
        }

        /// <summary>
        /// In auto mode the width becomes head minus tail, at least 10 s: with a head at 12:00:30
        /// and a tail at 12:00:05 it is 25 s. If both collections are empty, the tail is MaxValue,
        /// the difference is negative and 10 s is used.
        /// </summary>
        public void MoveHead(DateTime headTime) {
            if (AutoMode) {
                TimeSpan tsInHeadroom = TimeSpan.FromSeconds(10);
                TimeSpan deltaToTail = headTime.Subtract(MyTailTime);
                if (deltaToTail > tsInHeadroom) {
                    this.MyTimeSpan = deltaToTail;
                }
                else {
                    this.MyTimeSpan = tsInHeadroom;
                }
            }

            _wispyDataCollection.MoveHeadAndQuery(headTime, this.MyTimeSpan);
            _networkDataCollection.MoveHeadAndQuery(headTime, this.MyTimeSpan);
            TimeSpanAlteredEvent.Raise(this, new TimeSpanAlteredEventArgs(this.MyTimeSpan));
        }

        /// <summary>
        /// The count is taken before the update so the dispatch can compare against it; the result
        /// is always true.
        /// </summary>
        public bool PlayNetworkDeviceData() {
            var networkDataCount = MyNetworkCount;
            _networkDataCollection.UpdateDeviceDataCollection();
            var found = DispatchNetworkDataAlteredEvent(networkDataCount);
            return found;
        }

        /// <summary>
        /// Returns false without raising an event when the file collection reports it has reached
        /// the present.
        /// </summary>
        public bool PlayNetworkFileData(TimeSpan timeDelta) {
            var networkDataCount = MyNetworkCount;
            if (!_networkDataCollection.UpdateFileDataCollection(timeDelta)) {
                return false;
            }

            return DispatchNetworkDataAlteredEvent(networkDataCount);
        }

        public void PlaySweepDeviceData() {
            var sweepDataCount = MySweepCount;
            _wispyDataCollection.UpdateDeviceDataCollection();

            UpdateWispyDataAlteredEvent(sweepDataCount);
        }

        /// <summary>
        /// The sweep event is raised even when the update reports the end, so the last partial
        /// slice still reaches listeners.
        /// </summary>
        public bool PlaySweepFileData(TimeSpan span) {
            var sweepDataCount = MySweepCount;
            var ret = _wispyDataCollection.UpdateFileDataCollection(span);
            UpdateWispyDataAlteredEvent(sweepDataCount);

            if (!ret)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both collections exist after construction; the guard only skips the reset before that.
        /// </summary>
        public void ResetTail() {
            if (_wispyDataCollection != null && _networkDataCollection != null) {
                _wispyDataCollection.ResetTailToStartTimeAndQuery();
                _networkDataCollection.ResetTailAndQuery();
            }
        }

        /// <summary>
        /// In auto mode only the sweep collection's returned span, at least 10 s, sets the width.
        /// </summary>
        public void Rewind(TimeSpan rewindTimeSpan) {
            TimeSpan sweepSpan = _wispyDataCollection.RewindAndQuery(rewindTimeSpan);
            TimeSpan networkSpan = _networkDataCollection.RewindAndQuery(rewindTimeSpan);
            if (AutoMode) {
                this.MyTimeSpan = sweepSpan;
            }
            TimeSpanAlteredEvent.Raise(this, new TimeSpanAlteredEventArgs(this.MyTimeSpan));
        }

        /// <summary>
        /// Both collections are queried with the new span before MyTimeSpan takes it and listeners
        /// are told.
        /// </summary>
        public void SetTimeSpan(TimeSpan span) {
            _wispyDataCollection.SetTimeSpanAndQuery(span);
            _networkDataCollection.SetTimeSpanAndQuery(span);
            this.MyTimeSpan = span;
            TimeSpanAlteredEvent.Raise(this, new TimeSpanAlteredEventArgs(this.MyTimeSpan));
        }

        /// <summary>
        /// When auto mode is on and the data spans more than the window, the width grows to 1.2
        /// times the data span, truncated to whole seconds: 25.9 s becomes 31.08 s and then 31 s.
        /// </summary>
        private void AdjustDataWindowTimeSpan() {
            if (MySweepCount > 0 && _autoMode && MyDataTimeDelta > this.MyTimeSpan) {
                this.MyTimeSpan = TimeSpan.FromSeconds((int)(MyDataTimeDelta.TotalSeconds * 1.2));
                TimeSpanAlteredEvent.Raise(this, new TimeSpanAlteredEventArgs(this.MyTimeSpan));                
            }
        }

        /// <summary>
        /// Collects the sweeps from index currSweepDataCount to the end, which are the ones added
        /// since that count was taken. Old count 5 and new count 8 give items 5, 6 and 7. With no
        /// growth the passed list, null here, comes back unchanged.
        /// </summary>
        private List<SweepData> RemoveFirstData(int currSweepDataCount, List<SweepData> sweepData) {
            if (MySweepCount > currSweepDataCount) {
                sweepData = new List<SweepData>(MySweepCount - currSweepDataCount);
                for (int i = currSweepDataCount; i < MySweepCount; i++) {
                    sweepData.Add(_wispyDataCollection[i]);
                }
            }
            return sweepData;
        }

        /// <summary>
        /// Removes the oldest sweep until the first-to-last span fits the window, recording each
        /// one removed. A single sweep has zero span, so the loop always stops.
        /// </summary>
        private List<SweepData> TrickleUpDataWindow(List<SweepData> sweepData) {
            while (MySweepDataTimeDelta > this.MyTimeSpan) {
                if (sweepData == null) {
                    sweepData = new List<SweepData>();
                }
                sweepData.Add(_wispyDataCollection[0]);
                _wispyDataCollection.RemoveAt(0);
            }

            return sweepData;
        }

        /// <summary>
        /// Sends the full header list rather than only new entries, and always reports true.
        /// </summary>
        private bool DispatchNetworkDataAlteredEvent(int changeFlag) {
            NetworkDataAlteredEvent.Raise(this, new DataWindowDataEventArgs<IWifiData>(_networkDataCollection.MyWifiDataContainer.MyWifiDataHeaderList));
            return true;
        }

        /// <summary>
        /// Trimming happens only in manual mode; in auto mode the window is widened afterwards
        /// instead. The event fires only if something was added or trimmed, while the width check
        /// runs on every call.
        /// </summary>
        private void UpdateWispyDataAlteredEvent(int oldDataCount) {
            List<SweepData> addedData = null;
            List<SweepData> trickledData = null;

            addedData = RemoveFirstData(oldDataCount, addedData);

            if (!_autoMode) {
                trickledData = TrickleUpDataWindow(trickledData);
            }

            if (addedData != null || trickledData != null)
            {
                WispyDataAlteredEvent.Raise(this, new DataWindowDataEventArgs<SweepData>(addedData, trickledData));
            }

            AdjustDataWindowTimeSpan();
        }
    }
}
