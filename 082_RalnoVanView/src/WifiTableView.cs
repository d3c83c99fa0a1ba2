/*
 * Displays Wi-Fi rows from a SortableBindingList in a data grid that has a three-state check box
 * in its header corner, custom-painted header cells and column sizing that follows the panel's
 * width. Assigning ItsWifiTableData copies the old list's sort column and direction onto the new
 * list, sorts it, and rebinds the grid through CalculateTableData, which moves the work onto the
 * grid's thread when needed and keeps the scroll position. For reports, the visible columns that
 * have a header are serialized to string arrays in display order. The RSSI Graph column is
 * exported as the row's Rssi value from tableData, so grid rows must stay in the same order as the
 * bound list.
 */
namespace RalnoVan.View
{
    using RalnoVan.Diagnostics;
    using RalnoVan.Settings;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Linq;
    using System.Windows.Forms;
    using System.ComponentModel;

    /// <summary>
    /// This is the view for the Wifi Table Panel
    /// </summary>
    public partial class WifiTableView : TableView
    {
        /// <summary>
        /// The data property name of the graph check box column
        /// </summary>
        private static readonly string GraphedPropertyName = "ItsIsGraphed";

        /// <summary>
        /// The header text of the RSSI graph column
        /// </summary>
        private static readonly string RssiGraphHeaderText = "RSSI Graph";

        /// <summary>
        /// The header check box control. Allows the user to interact with all of the rows via the header.
        /// </summary>
        private CheckBox itsHeaderCheckBox;

        /// <summary>
        /// This is the table data structure
        /// </summary>
        SortableBindingList<WifiTableRow> tableData = new SortableBindingList<WifiTableRow>();
        /// <summary>
        /// These column field names do not follow their bound data: ItsName binds SignalStrength
        /// under the header RSSI, ItsRssiSummary binds SecurityType under Security, and
        /// ItsTableSummary binds AccessPointName under Vendor. Find a column by its
        /// DataPropertyName or header text, not by its field name.
        /// </summary>
        private System.Windows.Forms.DataGridViewTextBoxColumn ItsName;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.DataGridViewCheckBoxColumn IsGraphed;
        private System.Windows.Forms.Label noConnectionLabel;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItsTableSummary;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItsWifiTableSummary;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItsServiceName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItsOSID;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItsMac;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItsChannelSummary;
        /// <summary>
        /// Its header text equals RssiGraphHeaderText, which is how Serialize2DArray recognizes it
        /// and exports a number instead of the sparkline cell.
        /// </summary>
        private SparkLineColumn ItsRssi;
        private System.Windows.Forms.DataGridViewTextBoxColumn ItsRssiSummary;
        private System.Windows.Forms.DataGridViewTextBoxColumn websiteName;
        private System.Windows.Forms.DataGridViewTextBoxColumn ssid;
        private System.Windows.Forms.DataGridViewTextBoxColumn channel;
        /// <summary>
        /// Used for logging
        /// </summary>
        private Logger itsLogger;

        /// <summary>
        /// Used to marshal table updates onto the thread of the data grid
        /// </summary>
        private delegate void CalculateTableDataDelegate(SortableBindingList<WifiTableRow> list);

        #region Constructor/Destructor
        /// <summary>
        /// This is the default constructor for this panel and it initializes the needed components to their initial state.
        /// </summary>
        public WifiTableView()
        {
            // The logger is created first so that it already exists before any binding or paint
            // code runs.
            this.itsLogger = new Logger(this);
            this.InitializeComponent();
            // The box is placed at (10,5) in grid coordinates, which falls inside the
            // 30-pixel-wide frozen graph column that InitializeComponent adds first.
            CheckBox tmpHeaderBox = new CheckBox();
            tmpHeaderBox.ThreeState = true;
            tmpHeaderBox.Size = new Size(13, 13);
            tmpHeaderBox.Location = new Point(10, 5);
            this.ItsHeaderCheckBox = tmpHeaderBox;
            // Adding the box to the grid's Controls makes its location relative to the grid, not
            // to this panel.
            this.ItsDataGridView.Controls.Add(this.ItsHeaderCheckBox);
            // This replaces the "WifiTableView" name that InitializeComponent assigned.
            this.Name = "TableCoPanel";
        }
        /// <summary>
        /// This destructor disposes of its components
        /// </summary>
        /// <param name="disposing">Whether or not to dispose of the subcomponents as well</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This function initializes the structures needed by this class.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle tmpSelectedCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle tmpRssiStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.noConnectionLabel = new System.Windows.Forms.Label();
            this.websiteName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ssid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItsTableSummary = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.channel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItsMac = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItsServiceName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItsOSID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItsChannelSummary = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItsWifiTableSummary = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItsName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ItsRssi = new RalnoVan.View.SparkLineColumn();
            this.ItsRssiSummary = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IsGraphed = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.ItsDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // ItsDataGridView
            // 
            this.ItsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.IsGraphed,
            this.ItsRssiSummary,
            this.ItsRssi,
            this.ItsName,
            this.ItsWifiTableSummary,
            this.ItsChannelSummary,
            this.ItsOSID,
            this.ItsServiceName,
            this.ItsMac,
            this.channel,
            this.ItsTableSummary,
            this.ssid,
            this.websiteName});
            this.ItsDataGridView.Size = new System.Drawing.Size(797, 370);
            // 
            // noConnectionLabel
            // 
            this.noConnectionLabel.AutoSize = true;
            this.noConnectionLabel.BackColor = System.Drawing.Color.Black;
            this.noConnectionLabel.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.noConnectionLabel.ForeColor = System.Drawing.Color.White;
            this.noConnectionLabel.Location = new System.Drawing.Point(165, 104);
            this.noConnectionLabel.MaximumSize = new System.Drawing.Size(280, 0);
            this.noConnectionLabel.Name = "noConnectionLabel";
            this.noConnectionLabel.Size = new System.Drawing.Size(175, 13);
            this.noConnectionLabel.TabIndex = 4;
            this.noConnectionLabel.Text = "No device detected";
            this.noConnectionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // websiteName
            // 
            this.websiteName.DataPropertyName = "WebsiteName";
            this.websiteName.HeaderText = "WebsiteName";
            this.websiteName.Name = "websiteName";
            this.websiteName.Visible = false;
            // 
            // ssid
            // 
            this.ssid.DataPropertyName = "SSID";
            this.ssid.FillWeight = 80F;
            this.ssid.HeaderText = "Name";
            this.ssid.MinimumWidth = 60;
            this.ssid.Name = "ssid";
            // 
            // ItsTableSummary
            // 
            this.ItsTableSummary.DataPropertyName = "AccessPointName";
            this.ItsTableSummary.FillWeight = 70F;
            this.ItsTableSummary.HeaderText = "Vendor";
            this.ItsTableSummary.MinimumWidth = 40;
            this.ItsTableSummary.Name = "ItsTableSummary";
            // 
            // channel
            // 
            this.channel.DataPropertyName = "ChannelVendor";
            this.channel.HeaderText = "channelVendor";
            this.channel.MinimumWidth = 70;
            this.channel.Name = "channel";
            // 
            // ItsMac
            // 
            this.ItsMac.DataPropertyName = "MAC";
            this.ItsMac.FillWeight = 80F;
            this.ItsMac.HeaderText = "MAC";
            this.ItsMac.MinimumWidth = 15;
            this.ItsMac.Name = "ItsMac";
            this.ItsMac.Visible = false;
            // 
            // ItsServiceName
            // 
            this.ItsServiceName.DataPropertyName = "ServiceThreat";
            this.ItsServiceName.FillWeight = 80F;
            this.ItsServiceName.HeaderText = "ServiceThreat";
            this.ItsServiceName.MinimumWidth = 55;
            this.ItsServiceName.Name = "ItsServiceName";
            // 
            // ItsOSID
            // 
            this.ItsOSID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.ItsOSID.DataPropertyName = "OSID";
            tmpSelectedCellStyle.Format = "D";
            tmpSelectedCellStyle.NullValue = null;
            this.ItsOSID.DefaultCellStyle = tmpSelectedCellStyle;
            this.ItsOSID.FillWeight = 80F;
            this.ItsOSID.HeaderText = "OS ID";
            this.ItsOSID.MinimumWidth = 20;
            this.ItsOSID.Name = "ItsOSID";
            this.ItsOSID.Width = 58;
            // 
            // ItsChannelSummary
            // 
            this.ItsChannelSummary.DataPropertyName = "Channel";
            this.ItsChannelSummary.FillWeight = 50F;
            this.ItsChannelSummary.HeaderText = "Channel";
            this.ItsChannelSummary.MinimumWidth = 57;
            this.ItsChannelSummary.Name = "ItsChannelSummary";
            // 
            // ItsWifiTableSummary
            // 
            this.ItsWifiTableSummary.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ItsWifiTableSummary.DataPropertyName = "WirelessMode";
            this.ItsWifiTableSummary.HeaderText = "Wireless Mode";
            this.ItsWifiTableSummary.MinimumWidth = 60;
            this.ItsWifiTableSummary.Name = "ItsWifiTableSummary";
            // 
            // ItsName
            // 
            this.ItsName.DataPropertyName = "SignalStrength";
            this.ItsName.FillWeight = 70F;
            this.ItsName.HeaderText = "RSSI";
            this.ItsName.MinimumWidth = 60;
            this.ItsName.Name = "ItsName";
            // 
            // ItsRssi
            // 
            this.ItsRssi.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.ItsRssi.DataPropertyName = "ItsRssiSparkLineArray";
            tmpRssiStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.ItsRssi.DefaultCellStyle = tmpRssiStyle;
            this.ItsRssi.HeaderText = "RSSI Graph";
            this.ItsRssi.MinimumWidth = 50;
            this.ItsRssi.Name = "ItsRssiSparkLineArray";
            this.ItsRssi.ReadOnly = true;
            this.ItsRssi.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ItsRssi.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ItsRssi.Width = 82;
            // 
            // ItsRssiSummary
            // 
            this.ItsRssiSummary.DataPropertyName = "SecurityType";
            this.ItsRssiSummary.FillWeight = 120F;
            this.ItsRssiSummary.HeaderText = "Security";
            this.ItsRssiSummary.MinimumWidth = 65;
            this.ItsRssiSummary.Name = "ItsRssiSummary";
            // 
            // IsGraphed
            // 
            this.IsGraphed.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.IsGraphed.DataPropertyName = "ItsIsGraphed";
            this.IsGraphed.FillWeight = 50F;
            this.IsGraphed.Frozen = true;
            this.IsGraphed.HeaderText = "";
            this.IsGraphed.MinimumWidth = 30;
            this.IsGraphed.Name = "IsGraphed";
            this.IsGraphed.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.IsGraphed.Width = 30;
            // 
            // WifiTableView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.noConnectionLabel);
            this.Name = "WifiTableView";
            this.Size = new System.Drawing.Size(797, 370);
            this.Controls.SetChildIndex(this.ItsDataGridView, 0);
            this.Controls.SetChildIndex(this.noConnectionLabel, 0);
            ((System.ComponentModel.ISupportInitialize)(this.ItsDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Header Check Box
        /// <summary>
        /// The check box shown in the header corner of the table.
        /// </summary>
        public CheckBox ItsHeaderCheckBox
        {
            get { return itsHeaderCheckBox; }
            private set { itsHeaderCheckBox = value; }
        }

        #endregion

        #region Private/Protected Methods
        /// <summary>
        /// This renders the table data as a 2d Array
        /// </summary>
        /// <returns>The 2d Array</returns>
        private String[][] Serialize2DArray()
        {

            // Slot 0 holds the header row, and grid row i goes into slot i + 1.
            String[][] resultSet = new String[ItsDataGridView.Rows.Count + 1][];

            // populate a clustered list that indexes the DisplayIndex of displayed columns
            // to the Index of hidden columns,  Loop over table headers
            int[] columnIndexes = new int[ItsDataGridView.Columns.Count];

            // Every slot starts at -1, which means no exported column sits at this display
            // position; the loop has an empty body.
            for (int count = 0; count < columnIndexes.Length; columnIndexes[count] = -1, count++) ;

            int columnCount = 0;
            // Each column that is visible and has a non-blank header is recorded at its
            // DisplayIndex. As InitializeComponent sets the columns up, 10 of 13 pass: IsGraphed
            // has an empty header, and ItsMac and websiteName are hidden.
            for (int i = 0; i < columnIndexes.Length; i++)
            {
                if (ItsDataGridView.Columns[i].Visible && ItsDataGridView.Columns[i].HeaderText.Trim() != "")
                {
                    columnIndexes[ItsDataGridView.Columns[i].DisplayIndex] = ItsDataGridView.Columns[i].Index;
                    columnCount++;
                }
            }
            int currentPosition = 0;

            // Header and data rows are sized to columnCount, not to the number of grid columns, so
            // the -1 gaps are skipped and each output row is dense.
            resultSet[0] = new String[columnCount];

            // populate header cells
            foreach (int columnIndex in columnIndexes)
            {
                // Walking columnIndexes in order emits the headers in on-screen order, left to
                // right.
                if (columnIndex != -1)
                {
                    resultSet[0][currentPosition++] = ItsDataGridView.Columns[columnIndex].HeaderText;
                }
            }

            // Loop over table rows
            foreach (DataGridViewRow rowIterator in ItsDataGridView.Rows)
            {
                currentPosition = 0;
                resultSet[rowIterator.Index + 1] = new String[columnCount];

                foreach (int columnIterator in columnIndexes)
                {
                    if (columnIterator != -1) 
                    {
                        if (ItsDataGridView.Columns[columnIterator].HeaderText.Equals(RssiGraphHeaderText))
                        {
                            // The value is read from tableData at the same row index, which
                            // matches only while tableData is the grid's DataSource in the same
                            // order.
                            resultSet[rowIterator.Index + 1][currentPosition++] = tableData[rowIterator.Index].Rssi.ToString();
                        }
                        else
                        {
                            DataGridViewCell cell = ItsDataGridView[columnIterator, rowIterator.Index];

                            // A null formatted value leaves its slot null but still advances the
                            // position, so later values in that row stay in their columns.
                            if (cell != null && cell.FormattedValue != null)
                            {
                                resultSet[rowIterator.Index + 1][currentPosition] = cell.FormattedValue.ToString();
                            }
                            currentPosition++;
                        }
                    }
                }
            }

            // When the grid has no rows, the result holds only the header row.
            return resultSet;
        }
        protected override void DataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // The column is identified by DataPropertyName rather than by field or header, so this
            // check still works if the column's header text changes.
            string columnName = ItsDataGridView.Columns[e.ColumnIndex].DataPropertyName;
            if (columnName.Equals(GraphedPropertyName))
            {
                //data cells of the graph column get their own rendering
                if (e.RowIndex >= 0)
                {
                    // Only data cells reach this call, because the header row (index -1) is
                    // painted by RenderHeaderCell below.
                    RenderGraphColumnCell(e);
                }
            }
            if (e.RowIndex == -1)
            {
                //paint the header cells the way we want them
                RenderHeaderCell(e);
            }
        }
        private void RenderHeaderCell(DataGridViewCellPaintingEventArgs e) 
        {
            // Handled stops the grid's default painting of this cell. The method then draws the
            // background, the sort arrow and the border itself, and last lets the grid paint only
            // the content.
            e.Handled = true;
            Rectangle rect = e.CellBounds;
            //make the background a gradient for all header cells
            using (LinearGradientBrush fillBrush = new LinearGradientBrush(new Point(rect.Left, rect.Top - 1), new Point(rect.Left, rect.Bottom), ItsLightHeaderColor, ItsDarkHeaderColor))
            {
                e.Graphics.FillRectangle(fillBrush, rect);
            }
            //the sorted column, unless it is the graph column, shows the sort direction
            if (ItsSelectedColumnIndex != -1
                && e.ColumnIndex == ItsSelectedColumnIndex
                && e.ColumnIndex != IsGraphed.Index
                && ItsWifiTableData != null)
            {
                if (ItsWifiTableData.ItsSortDirection == ListSortDirection.Descending)
                {
                    // The arrow is drawn at the cell's left edge, 2 pixels down, under the header
                    // text that e.Paint draws later.
                    e.Graphics.DrawImage(Resources.SortDescending, e.CellBounds.Left, e.CellBounds.Top + 2);
                }
                else
                {
                    e.Graphics.DrawImage(Resources.SortAscending, e.CellBounds.Left, e.CellBounds.Top + 2);
                }
            }
            // Black at alpha 45 gives a faint divider on the right edge that stops two pixels
            // above the bottom.
            using (Pen borderPen = new Pen(Color.FromArgb(45, 0, 0, 0)))
            {
                e.Graphics.DrawLine(borderPen, rect.Right - 1, rect.Top, rect.Right - 1, rect.Bottom - 2);
            }
            // Background and border are left out here because they were already drawn above.
            e.Paint(e.ClipBounds, DataGridViewPaintParts.ContentForeground
                | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus);
        }

        private void CalculateTableData(SortableBindingList<WifiTableRow> list)
        {
            try
            {
                // if the data grid has been disposed of this will throw an ObjectDisposedException
                if (!ItsDataGridView.InvokeRequired)
                {
                    // The first visible row is saved before rebinding and restored afterwards; it
                    // is -1 when no row is displayed.
                    int offset = ItsDataGridView.FirstDisplayedScrollingRowIndex;

                    ItsDataGridView.DataSource = list;
                    if (offset != -1)
                    {
                        // If the new list is shorter than the saved offset, this throws
                        // ArgumentOutOfRangeException, which is caught and logged below.
                        ItsDataGridView.FirstDisplayedScrollingRowIndex = offset;
                    }
                }
                else
                {
                    ItsDataGridView.Invoke(
                        new CalculateTableDataDelegate(this.CalculateTableData), new object[] { list });
                }
            }
            catch (ObjectDisposedException e1)
            {
                // Each caught exception is logged at info level and swallowed, so the grid keeps
                // whatever state it had reached.
                itsLogger.Info(e1.Message);
            }
            catch (InvalidOperationException e2)
            {
                itsLogger.Info(e2.Message);
            }
            catch (ArgumentOutOfRangeException e3)
            {
                itsLogger.Info(e3.Message);
            }
        }
        #endregion

        #region Public Methods

        #region Simple Gets/Sets
        /// <summary>
        /// This gets the settings value
        /// </summary>
        protected override int ItsSelectedColumnIndex
        {
            // The sort column is kept in the settings, not in this view.
            get { return Settings.WifiTableSortColumn; }
            set { Settings.WifiTableSortColumn = value; }
        }
        /// <summary>
        /// This is the data structure for the table.
        /// </summary>
        public SortableBindingList<WifiTableRow> ItsWifiTableData
        {
            get { return tableData; }
            set
            {
                // The sort state carries over only when both the old and the new list exist. A
                // null value is still stored and bound.
                if (tableData != null && value != null)
                {
                    value.ItsSortDirection = tableData.ItsSortDirection;
                    value.ItsSortColumn = tableData.ItsSortColumn;
                    value.Sort();
                }
                tableData = value;
                // This rebinds on every assignment, even when the same list is assigned again.
                this.CalculateTableData(tableData);
            }
        }
        #endregion

        #region Gets
        /// <summary>
        /// This function tells whether the given column is the graph check box column.
        /// </summary>
        /// <returns>True if the column at the given index is the graph column</returns>
        public bool IsGraphColumn(int columnIndex)
        {
            // The Columns indexer throws for an out-of-range index. The check compares the
            // column's DataPropertyName with "ItsIsGraphed".
            DataGridViewColumn cell = ItsDataGridView.Columns[columnIndex];
            return cell.DataPropertyName.Equals(GraphedPropertyName);
        }
        #endregion

        /// <summary>
        /// This function serializes the contents of the table into a 2d array for reporting.
        /// </summary>
        /// <returns>This returns a 2d array of the serialized contents of the table.</returns>
        public override String[][] SerializeTableAs2dArray()
        {
            return Serialize2DArray();
        }
        #endregion

        #region widen/trim columns to fill space
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Below 500 pixels, columns size to their headers and the grid may scroll sideways. At
            // 500 or more, for example the default 797, the columns share the width by FillWeight.
            this.ItsDataGridView.AutoSizeColumnsMode = this.Width < 500 ? DataGridViewAutoSizeColumnsMode.ColumnHeader : DataGridViewAutoSizeColumnsMode.Fill;
            // This guard covers a resize that arrives before InitializeComponent has created the
            // label.
            if (noConnectionLabel != null) 
            {
                // The label is centred with integer division: at the default 797×370 size with a
                // 175×13 label, it lands at (311, 178).
                noConnectionLabel.Location = new Point((this.Width - noConnectionLabel.Width) / 2, (this.Height - noConnectionLabel.Height) / 2);
            }
        }
        #endregion
    }
}
