/*
 * Shows scanned Wi-Fi access points in a data grid bound to a sortable list of rows, and lets the
 * user pick which ones to graph. Assigning MyWifiTableData carries the previous sort over, binds
 * the list on the UI thread, and the binding-complete event then applies the header checkbox state
 * to every row. A three-state checkbox drawn over the first column's header either forces every
 * row's Graph flag or restores each row from the saved MAC set in settings. Each change raises
 * ApCheckedEvent per row. The class also supplies report text, a table of visible columns and a
 * snapshot image.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using log4net;
using RalnoVan.Controller;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.TimeWindow;
using RalnoVan.Properties;

namespace RalnoVan.View
{
    using Settings = RalnoVan.Properties.Settings;

    public sealed partial class NetworkGridUnit : ChanalyzerBaseView
    {
        #region Internals

        /// <summary>
        /// Below this control width in pixels, OnResize sizes columns to their headers instead of
        /// filling the width.
        /// </summary>
        private const int MinWidthForAutoSizing = 500;
        /// <summary>
        /// Matches the DataPropertyName of the check column, which CellPainting uses to find the
        /// cells to draw as checkboxes.
        /// </summary>
        private static readonly string CheckColumn = "Graph";
        /// <summary>
        /// Matches the header text of the sparkline RSSI column, whose report value is read from
        /// the bound row rather than from the cell.
        /// </summary>
        private static readonly string RssiColumn = "Current dBm";
        public RegisteredEventHandler<ApCheckedEventArgs> ApCheckedEvent = new RegisteredEventHandler<ApCheckedEventArgs>();

        private static ILog Log
        {
            get
            {
                // Configures log4net from the XML config on first use, then caches the logger in
                // the static field below.
                if (log == null)
                {
                    log4net.Config.XmlConfigurator.Configure();
                    log = LogManager.GetLogger("NetworkGridUnit");
                }

                return log;
            }
        }

        private static ILog log;
        private SortableBindingList<WifiTableRow> wifiTableData;
        /// <summary>
        /// Column index of the last clicked header, which gets the sort arrow. It starts at 0, the
        /// check column, which HeaderCheckBox excludes, so no arrow shows until a header is
        /// clicked.
        /// </summary>
        private int columnIndexHeaderClickedFirstTime = 0;
        private Color darkHeaderColor = Color.FromArgb(154, 154, 154);
        private Color lightHeaderColor = Color.FromArgb(204, 204, 204);
        private CheckBox headerCheckBox;

        //"constructors"
        public NetworkGridUnit()
        {
            InitializeComponent();
            NetworksGridView.ForeColor = ColorSchemes.Instance.MyDisplayScheme.TableForeColor;

            // Makes sure the saved set of checked MAC values exists, so UpdateAllGraphedStates can
            // call Contains on it.
            if (Settings.Default.CheckedWifi == null)
            {
                Settings.Default.CheckedWifi = new HashSet<long>();
            }
            // Turned off so that only the designer's columns appear when a list is bound.
            NetworksGridView.AutoGenerateColumns = false;
            SetupHeaderCheckBox();
            NetworksGridView.CellContentClick += new DataGridViewCellEventHandler(WifiTableDataGridView_CellContentClick);
            NetworksGridView.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(WifiTableDataGridView_ColumnHeaderMouseClick);
        }

        #endregion

        #region Event Handlers

        private void WifiTableDataGridView_ColumnHeaderMouseClick(Object sender, DataGridViewCellMouseEventArgs e)
        {
            this.columnIndexHeaderClickedFirstTime = e.ColumnIndex;
        }

        private void WifiTableDataGridView_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            UpdateAllGraphedStates();
        }

        #endregion

        #region Helper Methods

        public override string DefaultReportText
        {
            get
            {
                return RalnoVan.Properties.Resources.NetworksTableDefaultDescription;
            }
        }

        public override string DisplayedName
        {
            get
            {
                return "Networks Table";
            }
        }

        /// <summary>
        /// Hides the base Dispose with new, so the handlers are detached only when called through
        /// this type.
        /// </summary>
        public new void Dispose()
        {
            MyHeaderCheckBox.CheckStateChanged -= new EventHandler(HeaderCheckBox_CheckStateChanged);
            NetworksGridView.CellContentClick -= new DataGridViewCellEventHandler(WifiTableDataGridView_CellContentClick);
            NetworksGridView.ColumnHeaderMouseClick -= new DataGridViewCellMouseEventHandler(WifiTableDataGridView_ColumnHeaderMouseClick);
            base.Dispose();
        }

        /// <summary>
        /// Custom-paints every header cell with a vertical gradient. The clicked column also gets
        /// an arrow that follows the bound list's sort direction, and ascending is used when no
        /// list is bound.
        /// </summary>
        private void HeaderCheckBox(DataGridViewCellPaintingEventArgs e)
        {
            e.Handled = true;
            Rectangle cellBounds = e.CellBounds;
            if (this.columnIndexHeaderClickedFirstTime != -1 && e.ColumnIndex == this.columnIndexHeaderClickedFirstTime && e.ColumnIndex != checkedColumn.Index)
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(new Point(cellBounds.Left, cellBounds.Top - 1), new Point(cellBounds.Left, cellBounds.Bottom), MyLightHeaderColor, MyDarkHeaderColor))
                    e.Graphics.FillRectangle(brush, cellBounds);
                if (wifiTableData != null && wifiTableData.MySortDirection == ListSortDirection.Descending)
                {
                    e.Graphics.DrawImage(global::RalnoVan.Properties.Resources.sortDescending, e.CellBounds.Left, e.CellBounds.Top + 2);
                }
                else
                {
                    e.Graphics.DrawImage(global::RalnoVan.Properties.Resources.sortAscending, e.CellBounds.Left, e.CellBounds.Top + 2);
                }
            }
            else
            {
                using (LinearGradientBrush brush = new LinearGradientBrush(new Point(cellBounds.Left, cellBounds.Top - 1), new Point(cellBounds.Left, cellBounds.Bottom), MyLightHeaderColor, MyDarkHeaderColor))
                    e.Graphics.FillRectangle(brush, cellBounds);
            }

            // Draws a faint translucent separator line on the cell's right edge.
            using (Pen p = new Pen(Color.FromArgb(45, 0, 0, 0)))
                e.Graphics.DrawLine(p, cellBounds.Right - 1, cellBounds.Top, cellBounds.Right - 1, cellBounds.Bottom - 2);

            // Paints only the header text, focus and error parts over the custom background, since
            // e.Handled stops the default painting.
            e.Paint(e.ClipBounds, DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus);
        }

        public void EnableAllAps(bool enable)
        {
            // Calls from other threads are re-dispatched to the UI thread. Setting the check state
            // there fires CheckStateChanged, which updates every row.
            if (this.InvokeRequired)
            {
                this.Invoke(new EnableAllApsDelegate(EnableAllAps), enable);
                return;
            }
            this.MyHeaderCheckBox.CheckState = enable ? CheckState.Checked : CheckState.Unchecked;
        }

        /// <summary>
        /// Builds a jagged array with header texts in row 0 and one row per grid row, in the order
        /// the user sees the columns.
        /// </summary>
        public override string[][] GetReportHtmlTable()
        {
            var reportData = new string[NetworksGridView.Rows.Count + 1][];

            // Maps display position to column index, with -1 for hidden or blank-header columns.
            // For example, if the user drags a column to DisplayIndex 0, its Index lands in slot
            // 0, so it comes first in the report.
            var nonHidden = new int[NetworksGridView.Columns.Count];
            for (int i = 0; i < nonHidden.Length; i++) nonHidden[i] = -1;
            int numVisibleCols = 0;
            for (int i = 0; i < NetworksGridView.Columns.Count; i++)
            {
                if (!NetworksGridView.Columns[i].Visible || NetworksGridView.Columns[i].HeaderText.Trim() == "")
                {
                    continue;
                }
                nonHidden[NetworksGridView.Columns[i].DisplayIndex] = NetworksGridView.Columns[i].Index;
                ++numVisibleCols;
            }

            int iterator = 0;
            reportData[0] = new string[numVisibleCols];
            for (int returnColumn = 0; returnColumn < nonHidden.Length; returnColumn++)
            {
                if (nonHidden[returnColumn] != -1)
                {
                    reportData[0][iterator++] = NetworksGridView.Columns[nonHidden[returnColumn]].HeaderText;
                }
            }

            foreach (DataGridViewRow r in NetworksGridView.Rows)
            {
                iterator = 0;
                reportData[r.Index + 1] = new string[numVisibleCols];
                // this is different than the header stuff above because it uses the actual data values instead of the display text for numbers
                for (int returnColumn = 0; returnColumn < nonHidden.Length; returnColumn++)
                {
                    if (nonHidden[returnColumn] != -1)
                    {
                        DataGridViewColumn column = NetworksGridView.Columns[nonHidden[returnColumn]];
                        if (column.HeaderText.Equals(RssiColumn))
                        {
                            // The sparkline cell has no useful text, so the raw Rssi of the bound
                            // row at the same index is used.
                            reportData[r.Index + 1][iterator++] = MyWifiTableData[r.Index].Rssi.ToString();
                        }
                        else
                        {
                            // A cell with a null formatted value is skipped without moving the
                            // slot counter, so later values in that row shift one slot left.
                            if (NetworksGridView[nonHidden[returnColumn], r.Index] != null && NetworksGridView[nonHidden[returnColumn], r.Index].FormattedValue != null)
                                reportData[r.Index + 1][iterator++] = NetworksGridView[nonHidden[returnColumn], r.Index].FormattedValue.ToString();
                        }
                    }
                }
            }
            return reportData;
        }

        public override System.Drawing.Image GetReportImage(bool xAxisVisible,
                                                   ColorScheme scheme,
                                                   int w,
                                                   int h)
        {
            // Renders the control into a bitmap. If the top-left pixel equals the opaque back
            // color, the render is treated as empty and null is returned.
            var rect = this.ClientRectangle;
            var Bmp = new Bitmap(rect.Width, rect.Height);
            this.DrawToBitmap(Bmp, rect);
            if (Bmp.GetPixel(0, 0) == Color.FromArgb(255, this.BackColor))
            {
                return null;
            }

            return Bmp;
        }

        /// <summary>
        /// Re-raises ApCheckedEvent for every row with its current Graph flag, without changing any
        /// flag.
        /// </summary>
        public void GraphCheckedNetworks()
        {
            foreach (var ap in MyWifiTableData)
            {
                ApCheckedEvent.Raise(this, new ApCheckedEventArgs(ap));
            }
        }

        private void HeaderCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            // SetupHeaderCheckBox sets the check state while the control is still being built,
            // before any list is bound, and this guard stops that from walking a null list.
            if (wifiTableData == null) { return; }
            UpdateAllGraphedStates();
        }

        private void SetupHeaderCheckBox()
        {
            // The checkbox is 13 by 13 pixels and hosted inside the grid at (10, 5), over the
            // frozen 30-pixel check column header. ThreeState allows the indeterminate state that
            // means per-row choices.
            var cb = new CheckBox();
            cb.ThreeState = true;
            cb.Size = new Size(13, 13);
            cb.Location = new Point(10, 5);
            MyHeaderCheckBox = cb;
            MyHeaderCheckBox.CheckStateChanged += new EventHandler(HeaderCheckBox_CheckStateChanged);
            NetworksGridView.Controls.Add(MyHeaderCheckBox);

            // Restores the saved state that UpdateAllGraphedStates stores: negative means
            // unchecked, positive means checked, and 0 means indeterminate.
            int state = Settings.Default.HeaderCheckboxCheckState;
            if (state < 0)
                MyHeaderCheckBox.CheckState = CheckState.Unchecked;
            else if (state > 0)
                MyHeaderCheckBox.CheckState = CheckState.Checked;
            else
                MyHeaderCheckBox.CheckState = CheckState.Indeterminate;
        }

        public override bool IsReportable()
        {
            return true;
        }

        #endregion

        #region Properties

        public Color MyDarkHeaderColor
        {
            get { return darkHeaderColor; }
            // Changing this color invalidates the grid so headers repaint at once.
            set
            {
                darkHeaderColor = value;
                NetworksGridView.Invalidate();
            }
        }

        public CheckBox MyHeaderCheckBox
        {
            get { return headerCheckBox; }
            set { headerCheckBox = value; }
        }

        public Color MyLightHeaderColor
        {
            get { return lightHeaderColor; }
            set { lightHeaderColor = value; }
        }

        public override ReportType MyReportType()
        {
            return ReportType.FREQUENCYAMPLITUDE;
        }

        private int ClickedHeaderColumnIndex
        {
            get { return columnIndexHeaderClickedFirstTime; }
            set { columnIndexHeaderClickedFirstTime = value; }
        }

        public SortableBindingList<WifiTableRow> MyWifiTableData
        {
            get
            {
                return wifiTableData;
            }
            set
            {
                // On replacement, the new list takes the old sort column and direction and is
                // sorted before binding. This keeps the user's ordering across data refreshes,
                // while the first assignment binds the list unsorted.
                if (this.wifiTableData != null)
                {
                    value.MySortDirection = wifiTableData.MySortDirection;
                    value.MySortColumn = wifiTableData.MySortColumn;
                    value.Sort();
                }
                this.wifiTableData = value;

                UseTheDataTable(wifiTableData);
            }
        }

        private void WifiTableDataGridView_CellPainting(Object sender, DataGridViewCellPaintingEventArgs e)
        {
            string name = this.NetworksGridView.Columns[e.ColumnIndex].DataPropertyName;
            // Only body cells of the Graph column go to PaintCheckBoxCell. Header cells, row -1,
            // go to HeaderCheckBox, including the Graph column's own header.
            if (name.Equals(CheckColumn) && e.RowIndex >= 0)
            {
                PaintCheckBoxCell(e);
            }
            if (e.RowIndex == -1)
            {
                HeaderCheckBox(e);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // For example, at 450 pixels wide columns size to their headers, and at 797 they fill
            // the width.
            NetworksGridView.AutoSizeColumnsMode = (this.Width < MinWidthForAutoSizing ? DataGridViewAutoSizeColumnsMode.ColumnHeader : DataGridViewAutoSizeColumnsMode.Fill);
            // Centers the prompt label. With the designer size of 797 by 370 and a 175 by 13
            // label, it sits at (311, 178).
            noneDisplayLabel.Location = new Point((this.Width - noneDisplayLabel.Width) / 2,
                                                  (this.Height - noneDisplayLabel.Height) / 2);
        }

        public override DateTime ReportHeadTime
        {
            get
            {
                return DataWindow.Instance.MyHeadTime;
            }
        }

        public override DateTime ReportTailTime
        {
            get
            {
                return DataWindow.Instance.MyTailTime;
            }
        }

        public override String ReportText
        {
            get
            {
                var ret = Settings.Default.NetworksTableUserDescription;
                // An empty saved description falls back to the default resource text.
                if (ret == string.Empty) ret = RalnoVan.Properties.Resources.NetworksTableDefaultDescription;
                return ret;
            }
            set
            {
                Settings.Default.NetworksTableUserDescription = value;
                // Each assignment saves the settings file at once.
                Settings.Default.Save();
            }
        }

        private void UseTheDataTable(SortableBindingList<WifiTableRow> list)
        {
            try
            {
                // Binding must happen on the UI thread, so calls from other threads re-enter
                // through Invoke.
                if (NetworksGridView.InvokeRequired)
                {
                    NetworksGridView.Invoke(new UpdateDataGridDelegate(UseTheDataTable), list);
                }
                else
                {
                    NetworksGridView.DataSource = list;
                }
            }
            catch (ObjectDisposedException ex)
            {
                Log.Info(ex.Message);
            }
            catch (InvalidOperationException ex)
            {
                Log.Info(ex.Message);
            }
        }

        public override TableType TableType
        {
            get
            {
                return RalnoVan.View.TableType.NETWORKS;
            }
        }

        private void UpdateAllGraphedStates()
        {
            // Indeterminate restores each row from the saved MAC set, and the other states force
            // every row to match the checkbox. Either way, ApCheckedEvent is raised once per row.
            if (MyHeaderCheckBox.CheckState == CheckState.Indeterminate)
            {
                Settings.Default.HeaderCheckboxCheckState = 0; //indeterminate
                foreach (var ap in MyWifiTableData)
                {
                    ap.Graph = Settings.Default.CheckedWifi.Contains(ap.MacAddress.MyValue);
                    ApCheckedEvent.Raise(this, new ApCheckedEventArgs(ap));
                }
            }
            else
            {
                foreach (var ap in MyWifiTableData)
                {
                    // This setting is written inside the loop, so it is only stored when the list
                    // has at least one row.
                    Settings.Default.HeaderCheckboxCheckState = MyHeaderCheckBox.Checked ? 1 : -1; //checked; unchecked
                    ap.Graph = MyHeaderCheckBox.Checked;
                    ApCheckedEvent.Raise(this, new ApCheckedEventArgs(ap));
                }
            }
            // Commits any pending cell edit so that the checkbox cells show the Graph values just
            // set.
            NetworksGridView.EndEdit();
        }

        #endregion

        private delegate void EnableAllApsDelegate(bool enable);
        private delegate void UpdateDataGridDelegate(SortableBindingList<WifiTableRow> list);
    }
}
