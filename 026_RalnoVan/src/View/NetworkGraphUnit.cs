/*
 * NetworkGraphUnit is a user control that plots Wi-Fi signal strength (RSSI, in dBm) over time,
 * one line per access point, with a legend panel docked on the right. Assigning MyWifiTableData
 * runs PopulateData. That method creates a line for each access point that lacks one, keyed by MAC
 * value, and adds samples at or after the graph's head time. It then moves the graph's time window
 * to the shared DataWindow and repaints. Check events change a line's visibility and color, and
 * they toggle an overlay label when no line is visible. A scan-start event from the
 * WifiDeviceManager singleton clears the lines, and Close must be called to remove that
 * subscription.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Web;

using log4net;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.Wifi;
using RalnoVan.Model.TimeWindow;
using RalnoVan.WiSpy;
using RalnoVan.Controller;

namespace RalnoVan.View
{
    public class NetworkGraphUnit : ChanalyzerBaseView
    {
        #region Data Members
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label MyOfflineLabel;
        /// <summary>
        /// Assign this through MyWifiTableData, never directly, so that PopulateData rebuilds the
        /// graph.
        /// </summary>
        private SortableBindingList<WifiTableRow> myWifiTableData;
        /// <summary>
        /// Reset to 0 whenever a new scan starts.
        /// </summary>
        private uint myCurrentPoints;
        private long myClickDataIndex;
        #endregion

        #region Properties
        private uint MyCurrentPoints
        {
            get { return myCurrentPoints; }
            set { myCurrentPoints = value; }
        }

        private NetworksLegend myLegendPanel;
        private NetworksLegend MyLegendPanel
        {
            get { return myLegendPanel; }
            set { myLegendPanel = value; }
        }

        private TimeCourseGraph myGraph2D;
        private TimeCourseGraph MyGraph2D
        {
            get { return myGraph2D; }
            set { myGraph2D = value; }
        }

        private static ILog myLog;
        /// <summary>
        /// Configures log4net from the XML configuration on first access, then returns the same
        /// cached logger on every later call.
        /// </summary>
        private static ILog MyLog
        {
            get
            {
                if (myLog == null)
                {
                    log4net.Config.XmlConfigurator.Configure();
                    myLog = LogManager.GetLogger("NetworkGraphUnit");
                }

                return myLog;
            }
        }

        /// <summary>
        /// The setter rebuilds the graph at once. A null value makes PopulateData's foreach throw a
        /// NullReferenceException.
        /// </summary>
        public SortableBindingList<WifiTableRow> MyWifiTableData
        {
            get { return myWifiTableData; }
            set
            {
                myWifiTableData = value;
                PopulateData();
            }
        }

        private long MyClickDataIndex
        {
            get { return myClickDataIndex; }
            set { myClickDataIndex = value; }
        }
        #endregion

        #region Construction and Destruction
        public NetworkGraphUnit()
        {
            InitializeComponent();
            MyGraph2D.AutoExpand = true;

            // This subscribes to a singleton event, which keeps the control referenced until Close
            // unsubscribes it.
            WifiDeviceManager.Instance.WifiScanStartEvent.MyEvent += new EventHandler<EventArgs>(WifiDeviceManager_WifiScanStartEvent);
            // The fixed head time sets the cutoff that PopulateData's first pass uses. After that
            // pass, the head follows DataWindow.
            MyGraph2D.MyHeadTime = new DateTime(1975, 6, 14, 4, 47, 0);
            MyGraph2D.MyTimeSpan = DataWindow.Instance.MyTimeSpan;
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NetworkGraphUnit));
            this.MyGraph2D = new TimeCourseGraph();
            this.MyLegendPanel = new NetworksLegend();
            this.MyOfflineLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();

            // 
            // MyGraph2D
            // 
            this.MyGraph2D.BackColor = Color.FromArgb(10, 10, 10);
            this.MyGraph2D.Cursor = System.Windows.Forms.Cursors.Default;
            this.MyGraph2D.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MyGraph2D.ForeColor = System.Drawing.Color.ForestGreen;
            this.MyGraph2D.Location = new System.Drawing.Point(0, 0);
            this.MyGraph2D.MyHeadTime = new DateTime(1975, 6, 14, 4, 47, 0);
            this.MyGraph2D.MyHighQualityFlag = false;
            this.MyGraph2D.MyLineWidth = 2U;
            this.MyGraph2D.MyMaxMagnitude = -45F;
            this.MyGraph2D.MyMinMagnitude = -100F;
            this.MyGraph2D.MySelectedWidth = 3U;
            this.MyGraph2D.MyShowLabelsFlag = false;
            this.MyGraph2D.MyShowMinuteLinesFlag = true;
            this.MyGraph2D.MyTimeSpan = TimeSpan.Parse("0:05:00");
            this.MyGraph2D.MyUnitLabel = "dBm";
            this.MyGraph2D.Name = "MyGraph2D";
            this.MyGraph2D.Padding = new System.Windows.Forms.Padding(4, 12, 12, 4);
            this.MyGraph2D.Size = new System.Drawing.Size(715, 297);
            this.MyGraph2D.TabIndex = 0;

            // 
            // MyLegendPanel
            // 
            this.MyLegendPanel.BackColor = Color.Black;
            this.MyLegendPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.MyLegendPanel.Location = new System.Drawing.Point(715, 0);
            this.MyLegendPanel.Name = "MyLegendPanel";
            this.MyLegendPanel.Size = new System.Drawing.Size(28, 297);
            this.MyLegendPanel.TabIndex = 1;

            // 
            // MyOfflineLabel
            // 
            this.MyOfflineLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.MyOfflineLabel.AutoSize = true;
            this.MyOfflineLabel.BackColor = Color.Black;
            this.MyOfflineLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MyOfflineLabel.ForeColor = System.Drawing.Color.White;
            this.MyOfflineLabel.Location = new System.Drawing.Point(211, 114);
            this.MyOfflineLabel.Name = "MyOfflineLabel";
            this.MyOfflineLabel.Size = new System.Drawing.Size(339, 32);
            this.MyOfflineLabel.TabIndex = 2;
            this.MyOfflineLabel.Text = "No networks of the selected band found";
            this.MyOfflineLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.MyOfflineLabel.Visible = false;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(MyOfflineLabel);
            this.Controls.Add(this.MyGraph2D);
            this.Controls.Add(this.MyLegendPanel);
            this.Name = "NetworkGraphUnit";
            this.Size = new System.Drawing.Size(743, 297);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Removes every line and restores the -45 dBm top of the scale from the designer. It gives
        /// the legend a new empty list, where PopulateData instead passes the graph's own line
        /// collection.
        /// </summary>
        public void ClearLines()
        {
            MyGraph2D.MyLines.Clear();
            MyGraph2D.MyMaxMagnitude = -45;
            MyLegendPanel.MyNetworkDataList = new List<TimeCourseGraph.TimeCourseLine>();
            MyLegendPanel.Invalidate();
        }

        public void Close()
        {
            // Removing a new delegate works because delegates compare equal by target and method.
            WifiDeviceManager.Instance.WifiScanStartEvent.MyEvent -= new EventHandler<EventArgs>(WifiDeviceManager_WifiScanStartEvent);

            if (null != MyGraph2D)
                MyGraph2D.Dispose();
            if (null != components)
                components.Dispose();
        }
        #endregion

        #region Methods

        #region IReportable
        public override string DefaultReportText
        {
            get { return RalnoVan.Properties.Resources.NetworkGraphViewDefaultDescription; }
        }

        public override string DisplayedName
        {
            get { return "Time Course"; }
        }

        /// <summary>
        /// Splits the output width between the graph and the legend. For example, width 800 with a
        /// 28-pixel legend draws the graph 772 wide and the legend at x=772, at the legend's
        /// on-screen size.
        /// </summary>
        public override Image GetReportImage(bool xAxisVisible, ColorScheme scheme, int width, int height)
        {
            int gridWidth = width - MyLegendPanel.Width;

            Bitmap image = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(image);
            graphics.Clear(scheme.BackColor);


            graphics.DrawImage(MyGraph2D.GetReportImage(scheme, gridWidth, height), 0, 0);
            graphics.DrawImage(MyLegendPanel.GetReportImage(scheme, MyLegendPanel.Width, MyLegendPanel.Height), gridWidth, 0);

            if (ApplicationProperties.IsTrial) SpectrumAnalyzerView.DrawWatermark(scheme, graphics, width, height, Font);

            return image;
        }

        public virtual bool IsNull { get { return false; } }

        public override bool IsReportable()
        {
            return true;
        }

        #endregion IReportable

        public void NetworkGridUnit_ApCheckedEvent(object sender, ApCheckedEventArgs args)
        {
            // The MAC value is the key for the line. Rows that PopulateData has not added yet get
            // no line, so nothing changes for them.
            TimeCourseGraph.TimeCourseLine timeCourseLine = MyGraph2D[args.MyWifiTableRow.MacAddress.MyValue];
            if (null != timeCourseLine)
            {
                MyGraph2D[args.MyWifiTableRow.MacAddress.MyValue].MyVisibleFlag = args.MyWifiTableRow.Graph;
                MyGraph2D[args.MyWifiTableRow.MacAddress.MyValue].MyColor = args.MyWifiTableRow.MyColor;

                MyLegendPanel.Invalidate();

                // The overlay label shows when no line at all is visible. The loop holds the
                // graph's line lock while it enumerates. An InvalidOperationException is logged
                // rather than thrown.
                bool isOffline = true;
                try
                {
                    lock (MyGraph2D.MyLineLock)
                    {
                        foreach (KeyValuePair<long, TimeCourseGraph.TimeCourseLine> kvp in MyGraph2D.MyLines)
                        {
                            if (kvp.Value.MyVisibleFlag)
                            {
                                isOffline = false;
                                break;
                            }
                        }
                    }
                    MyOfflineLabel.Visible = isOffline;
                }
                catch (InvalidOperationException e)
                {
                    MyLog.Warn(e.ToString());
                }
            }
        }

        public override string ReportText
        {
            get
            {
                string userText = RalnoVan.Properties.Settings.Default.NetworkGraphViewUserDescription;
                // An empty user description falls back to the default resource text. The setter
                // saves the settings immediately.
                if (userText == string.Empty)
                    userText = RalnoVan.Properties.Resources.NetworkGraphViewDefaultDescription;
                return userText;
            }
            set
            {
                RalnoVan.Properties.Settings.Default.NetworkGraphViewUserDescription = value;
                RalnoVan.Properties.Settings.Default.Save();
            }
        }

        private void PopulateData()
        {
            TimeCourseGraph.TimeCourseLine timeCourseLine;
            foreach (WifiTableRow wifiTableRow in MyWifiTableData)
            {
                // Reuses the existing line for this MAC value. Otherwise it creates one, named by
                // SSID and colored like the row.
                if (!MyGraph2D.MyLines.TryGetValue(wifiTableRow.MacAddress.MyValue, out timeCourseLine))
                {
                    timeCourseLine = new TimeCourseGraph.TimeCourseLine(
                        MyGraph2D, wifiTableRow.MacAddress.MyValue, wifiTableRow.MyColor);
                    timeCourseLine.MyName = wifiTableRow.MySsid;
                    MyGraph2D.MyLines.Add(wifiTableRow.MacAddress.MyValue, timeCourseLine);
                }

                foreach (IWifiData data in wifiTableRow.MyNetworkDataList)
                {
                    // Samples older than the current head time are skipped.
                    if (data.MyTimestamp >= MyGraph2D.MyHeadTime)
                        timeCourseLine.AddPoint(data.MyRssi, data.MyTimestamp);
                }

                timeCourseLine.MyVisibleFlag = wifiTableRow.Graph;
            }

            // The head moves only after the samples are added, so the next call filters against
            // DataWindow's head.
            MyGraph2D.MyHeadTime = DataWindow.Instance.MyHeadTime;
            MyGraph2D.MyTimeSpan = DataWindow.Instance.MyTimeSpan;

            MyLegendPanel.MyNetworkDataList = MyGraph2D.MyLines.Values;
            MyGraph2D.Invalidate();
            MyLegendPanel.Invalidate();
        }

        public void WifiDeviceManager_WifiScanStartEvent(object sender, EventArgs e)
        {
            // Clears the lines through the graph itself. Unlike this class's ClearLines, it does
            // not reset the magnitude scale or the legend's list.
            MyGraph2D.ClearLines();
            MyCurrentPoints = 0;

            MyLegendPanel.Invalidate();
        }

        #endregion

    }
}
