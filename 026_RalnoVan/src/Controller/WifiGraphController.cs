/*
 * Keeps a graph of Wi-Fi signal strength over time in step with a table of access points, and
 * exposes that graph for reports. The constructor stores its collaborators, copies the data
 * window's head time and span into the view, and creates an empty table and line set. It then
 * builds the report data and subscribes to the device manager's scan-start event, and Dispose
 * removes that subscription. Each scan start, and each checked-row event (which first swaps in the
 * Wifi controller's table), runs Update. Update rebuilds one line per table row, fills gaps with
 * extra points, hides stale lines, hands the line set to the view and invalidates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Model.Wifi;
using RalnoVan.View;
using System.Drawing;
using RalnoVan.Model.TimeWindow;
using RalnoVan.Wifi;
using RalnoVan.Settings;

namespace RalnoVan.Controller
{
    /// <summary>
    /// The table is guarded by a private lock object, while the line dictionary is guarded by the
    /// view's lock object, because the view reads it while drawing.
    /// </summary>
    public class WifiGraphController: TimeGraphController, IReportable, IDisposable
    {
        #region Constructor

        /// <summary>
        /// Creates an instance of a WifiGraphController.
        /// </summary>
        /// <param name="dataWindow"></param>
        /// <param name="wifiDeviceManager"></param>
        /// <param name="wifiGraphView"></param>
        /// <param name="wifiController"></param>
        public WifiGraphController(RalnoVan.Model.TimeWindow.DataWindow dataWindow, WifiDeviceManager wifiDeviceManager, WifiGraphView wifiGraphView, WifiController wifiController)
        {
            this.ItsDataWindow = dataWindow;
            this.ItsWifiDeviceManager = wifiDeviceManager;
            this.ItsWifiGraphView = wifiGraphView;
            this.ItsWifiController = wifiController;

            // This must run after all four fields are assigned, since it reads the data window and
            // view and subscribes on the device manager.
            this.Initalize();
        }

        /// <summary>
        /// Unregisters from events.
        /// </summary>
        public void Dispose()
        {
            // Removing the handler means scans started after disposal no longer reach Update.
            this.Unregister();
        }

        #endregion

        #region Private member variables

        private DataWindow itsDataWindow;
        private ReportData itsReportData;
        /// <summary>
        /// Held whenever the table reference is replaced, cleared or enumerated, so UpdateLines
        /// never walks a table while it is being swapped.
        /// </summary>
        private object lockObject = new object();
        private WifiController itsWifiController;
        private WifiDeviceManager itsWifiDeviceManager;
        private WifiGraphView itsWifiGraphView;
        private SortableBindingList<WifiTableRow> itsWifiTableData;

        #endregion

        #region Private properties

        /// <summary>
        /// Gets or sets the DataWindow.
        /// @pre (value != null) : "DataWindow cannot be null";
        /// </summary>
        private DataWindow ItsDataWindow
        {
            get { return itsDataWindow; }
            set { itsDataWindow = value; }
        }

        /// <summary>
        /// Gets the report view data.
        /// </summary>
        public ReportData ItsReportData
        {
            get { return itsReportData; }
            private set { itsReportData = value; }
        }

        private WifiController ItsWifiController
        {
            get { return itsWifiController; }
            set { itsWifiController = value; }
        }

        private WifiDeviceManager ItsWifiDeviceManager
        {
            get { return itsWifiDeviceManager; }
            set { itsWifiDeviceManager = value; }
        }

        private WifiGraphView ItsWifiGraphView
        {
            get { return itsWifiGraphView; }
            set { itsWifiGraphView = value; }
        }

        /// <summary>
        /// Used as a step in milliseconds by the gap-filling loops in UpdateLines; it falls back to
        /// 0 when no device manager is set.
        /// </summary>
        private int ItsRate
        {
            get
            {
                if (ItsWifiDeviceManager != null)
                {
                    return ItsWifiDeviceManager.ItsWifiScanRate;
                }
                else
                {
                    return 0;
                }
            }
        }


        private SortableBindingList<WifiTableRow> ItsWifiTableData
        {
            get { return itsWifiTableData; }
            set { itsWifiTableData = value; }
        }

        private object LockObject
        {
            get { return lockObject; }
            set { lockObject = value; }
        }

        #endregion

        #region Interface Methods

        public void Flush()
        {
            // The lines are cleared first, without the view's lock; the table is cleared under the
            // private lock.
            this.ItsTimeGraphLines.ItsTimeGraphLineList.Clear();
            lock (this.LockObject)
            {
                this.ItsWifiTableData.Clear();
            }

        }

        public Image GetCurrentViewSnapshotForReport(ColorScheme scheme, int width, int height)
        {
            // Set timestamp before grabbing
            this.ItsReportData.ItsTimestamp = DateTime.Now.ToLongTimeString();

            // Return the image
            if (ApplicationProperties.IsTrial)
            {
                // Trial builds draw the watermark texts onto the report image; other builds pass
                // null for no watermark.
                return this.ItsWifiGraphView.DrawCustomGraph(scheme, width, height, RalnoVan.Settings.Resources.ItsReportWatermarkTexts);
            }
            else
            {
                return this.ItsWifiGraphView.DrawCustomGraph(scheme, width, height, null);                
            }
        }

        public string GetViewName()
        {
            return ItsWifiGraphView.Name;
        }

        public void UpdateReportDescription(string userDescription)
        {
            // Saving to settings lets InitializeReportData restore this text the next time a
            // controller is created.
            RalnoVan.Settings.Settings.WifiGraphViewUserDescription = userDescription;
            this.ItsReportData.ItsUserDescription = userDescription;
        }
        
        /// <summary>
        /// This method updates the table only on a checked event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void WifiTableView_ApCheckedEvent(object sender, ApCheckedEventArgs e)
        {
            lock(this.LockObject)
            {
                // Replacing the reference under the lock keeps a running UpdateLines from seeing
                // the swap mid-enumeration; Update is called after the lock is released.
                this.ItsWifiTableData = this.ItsWifiController.ItsWifiTableData;
            }
            
            this.Update();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Registers to events.
        /// </summary>
        private void Register()
        {
            this.ItsWifiDeviceManager.WifiScanStartEvent.ItsEvent += this.OnWifiScanStart;
        }

        /// <summary>
        /// Initializes the class.
        /// </summary>
        private void Initalize()
        {
            // Seeding the view here gives the first draw the right time range before any scan has
            // happened.
            this.ItsWifiGraphView.ItsHeadTime = this.ItsDataWindow.ItsHeadTime;
            this.ItsWifiGraphView.ItsTimeSpan = this.ItsDataWindow.ItsTimeSpan;
            lock (this.LockObject)
            {
                this.ItsWifiTableData = new SortableBindingList<WifiTableRow>();
            }

            // This must exist before Register runs, because a scan-start event goes straight into
            // UpdateLines, which writes to it.
            this.ItsTimeGraphLines = new TimeGraphLines();

            // Set up report data
            this.InitializeReportData();

            // Register to events.
            this.Register();
        }

        private void InitializeReportData()
        {

            ReportData d = new ReportData();
            d.ItsName = ItsWifiGraphView.Name;
            d.ItsReportType = ReportType.AMPLITUDE;
            d.ItsDefaultDescription =
                RalnoVan.Settings.Resources.WifiGraphViewDefaultDescription;
            d.ItsTimestamp = DateTime.Now.ToLongTimeString();

            string s = Settings.Settings.WifiGraphViewUserDescription;
            // A stored user description wins; a null or empty one falls back to the default text.
            if (String.IsNullOrEmpty(s))
            {
                d.ItsUserDescription = d.ItsDefaultDescription;
            }
            else
            {
                d.ItsUserDescription = s;
            }

            ItsReportData = d;
        }

        /// <summary>
        /// Unregisters from events.
        /// </summary>
        private void Unregister()
        {
            this.ItsWifiDeviceManager.WifiScanStartEvent.ItsEvent -= this.OnWifiScanStart;
        }

        /// <summary>
        /// Updates the lines and redraws the view.
        /// </summary>
        private void Update()
        {
            this.UpdateLines();
            this.ItsWifiGraphView.Invalidate();
        }

        /// <summary>
        /// Updates the invalid fields of the data.
        /// </summary>
        private void UpdateLines()
        {
            // The head time moves between calls, so the view's window is refreshed on every
            // update.
            this.ItsWifiGraphView.ItsHeadTime = this.ItsDataWindow.ItsHeadTime;
            this.ItsWifiGraphView.ItsTimeSpan = this.ItsDataWindow.ItsTimeSpan;
            this.ItsTimeGraphLines.ResetMaxValues();

            // The x range is the window span in seconds; for example, a 60-second span gives 60.
            this.ItsTimeGraphLines.ItsMaxXValue = (float)this.ItsDataWindow.ItsTimeSpan.TotalSeconds;
            lock (this.LockObject)
            {
                foreach (WifiTableRow wifiTableRow in this.ItsWifiTableData)
                {
                    // A fresh line is built for every row on every update and replaces the
                    // previous one in the dictionary below.
                    this.ItsTimeGraphLine = new TimeGraphLines.TimeGraphLine(wifiTableRow.MacAddress.ItsValue, wifiTableRow.ItsColor);
                    this.ItsTimeGraphLine.ItsName = wifiTableRow.ItsSsid;

                    if (wifiTableRow.Graph)
                    {

                        // Seeding with the first sample means the gap loop does nothing on the
                        // first pass. A row marked for graphing must therefore have at least one
                        // sample, or this index throws.
                        IWifiData previousData = wifiTableRow.ItsNetworkDataList[0];

                        int iterator = 0;
                        foreach (IWifiData wifiData in wifiTableRow.ItsNetworkDataList)
                        {
                            // Samples stamped after the head time are skipped, so no point lies
                            // beyond the window's right edge.
                            if (wifiData.ItsTimestamp > this.ItsDataWindow.ItsHeadTime)
                            {
                                continue;
                            }
                            int interpreted = 1;
                            // Fills a gap longer than one second plus n rate steps with points at
                            // previous + n steps, using the new sample's RSSI. For example, with a
                            // rate of 1000 ms, previous at 0 s and a sample at 4 s: n=1 gives 4-2
                            // > 0, so a point at 1 s; n=2 gives 4-3 > 0, so a point at 2 s; n=3
                            // gives 4-4 = 0, which stops.
                            while (wifiData.ItsTimestamp.Subtract(new TimeSpan(0, 0, 0, 1, this.ItsRate * interpreted))
                                > previousData.ItsTimestamp)
                            {
                                // Counts the filled points in a row since the last real sample and
                                // passes that count with each point.
                                iterator++;
                                this.ItsTimeGraphLine.AddPoint(wifiData.ItsRssi, 0, previousData.ItsTimestamp.AddMilliseconds(
                                    this.ItsRate * (interpreted)), iterator);
                                interpreted++;
                            }

                            // A real sample resets the count to 0.
                            iterator = 0;
                            this.ItsTimeGraphLine.AddPoint(wifiData.ItsRssi, 0, wifiData.ItsTimestamp, iterator);
                            previousData = wifiData;

                        }
                        
                        // Add points to the end to make the line look continuous 
                        // if called late or the scan timer is fast.
                        int differentInterpreted = 1;
                        // Extends the last reading in rate steps up to the head time. For example,
                        // with a rate of 2000 ms, the last sample at 0 s and the head at 5 s,
                        // points are added at 2 s and 4 s but not at 6 s.
                        while (previousData.ItsTimestamp.AddMilliseconds(
                            this.ItsRate * (differentInterpreted)) < this.ItsDataWindow.ItsHeadTime)
                        {
                            iterator++;
                            this.ItsTimeGraphLine.AddPoint(previousData.ItsRssi, 0,
                            previousData.ItsTimestamp.AddMilliseconds(this.ItsRate * (differentInterpreted)), iterator);
                            differentInterpreted++;
                        }
                    }

                    // Set visible flag here to update before view refreshes
                    this.ItsTimeGraphLine.ItsVisibleFlag = wifiTableRow.Graph;

                    lock (this.ItsWifiGraphView.ItsLockObject)
                    {
                        // The index assignment adds the line or overwrites the earlier one with
                        // the same identifier.
                        this.ItsTimeGraphLines.ItsTimeGraphLineList[this.ItsTimeGraphLine.ItsIdentifier] = this.ItsTimeGraphLine;
                    }
                }
            }

            // Space out list so only active networks show up
            lock (this.ItsWifiGraphView.ItsLockObject)
            {
                // A visible line stays visible only if it has a point strictly between the tail
                // and head times with a scans-since-last-seen count of 10 or less; hidden lines
                // are left hidden.
                foreach (KeyValuePair<ulong, TimeGraphLines.TimeGraphLine> line in this.ItsTimeGraphLines.ItsTimeGraphLineList)
                {
                    if (!line.Value.ItsVisibleFlag)
                    {
                        continue;
                    }

                    TimeGraphLines.TimeGraphLine graphLine = line.Value;
                    var lastHold = line.Value.ItsPointsList.FindLast(d => 
                        d.ItsTimeStamp < this.ItsDataWindow.ItsHeadTime && d.ItsTimeStamp >
                        this.ItsDataWindow.ItsTailTime && d.ItsScansSinceLastSeen <= 10);
                    // FindLast returns the default point when nothing matches, so equality with
                    // the default marks the line hidden.
                    graphLine.ItsVisibleFlag = !lastHold.Equals(default(TimeGraphLines.TimeGraphLine.TimeGraphPoint));
                }
            }

            // The query is lazy, so each Count and Max below re-reads the flags set above.
            var visibleLines = ItsTimeGraphLines.ItsTimeGraphLineList.Values.Where(d => d.ItsVisibleFlag);
            this.ItsWifiGraphView.ItsSelectedLineCount = visibleLines.Count();

            // Lock the resource while using it.
            lock (this.ItsWifiGraphView.ItsLockObject)
            {
                if (visibleLines.Count() > 0)
                {
                    // NOTE: This is a tuned value, for title space.
                    int lblWidth = 8;

                    // The legend width is the longest name's character count times 8; for example,
                    // a 12-character SSID gives 96.
                    this.ItsWifiGraphView.ItsLongestLegendNameLength = visibleLines.Max(d => d.ItsName.Length * lblWidth);

                    //Graph should always be drawn
                    this.ItsWifiGraphView.ItsViewIsEmpty = false;
                }
                else
                {
                    this.ItsWifiGraphView.ItsViewIsEmpty = true;
                }

                // The view is handed the same line-set object on every update.
                this.ItsWifiGraphView.ItsLineData = this.ItsTimeGraphLines;
            }
        }

        /// <summary>
        /// Updates the view.
        /// @pre (sender != null);
        /// @pre (e != null);
        /// </summary>
        /// <param name="sender"> The originator of the event. </param>
        private void OnWifiScanStart(object sender, EventArgs e)
        {
            // Both arguments are ignored; every scan start triggers a full rebuild and redraw.
            this.Update();
        }

        #endregion
    }
}
