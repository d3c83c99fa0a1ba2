/*
 * A WinForms table control derived from TableView that shows a sortable list of Channel rows in a
 * DataGridView, paints its own header cells and can export the visible grid as rows of strings.
 * SetDataSource swaps in a new list while keeping the previous sort column and direction, and
 * InvalidateChannelGrid re-sorts the current list in place. Both touch the list only while holding
 * ItsChannelsLock, then repaint the grid after releasing it. The chosen sort column is kept in
 * Settings through ItsSelectedColumnIndex, and the header painter reads it to highlight that
 * column and draw a direction arrow.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using RalnoVan.Settings;

#endregion

namespace RalnoVan.View
{
    public class ChannelTableView : TableView
    {
        #region Fields (19) 

        private IContainer components;
        private DataGridViewTextBoxColumn technologyColumn;
        private DataGridViewTextBoxColumn airtimeColumn;
        private DataGridViewTextBoxColumn totalDevicesColumn;
        private SparkLineColumn devicesSparkLineColumn;
        private DataGridViewTextBoxColumn totalUtilizationColumn;
        private DataGridViewTextBoxColumn maxUtilizationColumn;
        private DataGridViewTextBoxColumn meanUtilizationColumn;
        private SparkLineColumn utilizationSparkLineColumn;
        private DataGridViewTextBoxColumn typeColumn;
        private DataGridViewTextBoxColumn totalDevices;
        private DataGridViewTextBoxColumn utilizationColumn;
        private DataGridViewTextBoxColumn maxSNRColumn;
        private DataGridViewTextBoxColumn sparkLineColumn;
        private DataGridViewTextBoxColumn maxRssiColumn;
        private DataGridViewTextBoxColumn meanRssiColumn;
        private DataGridViewTextBoxColumn minRssiColumn;
        private SortableBindingList<Channel> itsChannels;
        /// <summary>
        /// Guards sorting and replacing of ItsChannels; since it is public, other code can hold the
        /// same lock around its own use of the list.
        /// </summary>
        public readonly object ItsChannelsLock = new object();

        #endregion Fields 

        #region Constructors (1) 

        public ChannelTableView()
        {
            InitializeComponent();
            Name = "ChannelTableView";
        }

        #endregion Constructors 

        #region Properties (3) 

        /// <summary>
        /// Always false in this class; being virtual, a subclass can return true.
        /// </summary>
        public virtual bool IsNull
        {
            get { return false; }
        }

        public SortableBindingList<Channel> ItsChannels
        {
            get { return itsChannels; }
            set { itsChannels = value; }
        }

        /// <summary>
        /// Backed by the shared Settings value, so it is not per-instance state; -1 means no header
        /// is highlighted.
        /// </summary>
        protected override int ItsSelectedColumnIndex
        {
            get { return Settings.Settings.ChannelTableSortColumn; }
            set { Settings.Settings.ChannelTableSortColumn = value; }
        }

        #endregion Properties 

        #region Methods (8) 

        // Public Methods (3) 

        public void InvalidateChannelGrid()
        {
            // Sorting under the lock keeps SetDataSource from swapping the list mid-sort; the
            // repaint request happens after the lock is released.
            lock (ItsChannelsLock)
            {
                ItsChannels.Sort();
            }
            ItsDataGridView.Invalidate();
        }

        public override string[][] SerializeTableAs2dArray()
        {
            return SerializeDataGridRowsTo2dStringArray(ItsDataGridView);
        }

        public void SetDataSource(SortableBindingList<Channel> channels)
        {
            lock (ItsChannelsLock)
            {
                // On the first call there is no previous list, so the new list keeps its own sort
                // settings; on later calls the current column and direction carry over to the new
                // data.
                if (ItsChannels != null)
                {
                    channels.ItsSortColumn = ItsChannels.ItsSortColumn;
                    channels.ItsSortDirection = ItsChannels.ItsSortDirection;
                }
                ItsChannels = channels;
                ItsChannels.Sort();
                // Bound only after sorting, so the grid first sees the list already in order.
                ItsDataGridView.DataSource = channels;
            }
            ItsDataGridView.Invalidate();
        }

        protected override void DataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // Row index -1 is the header row; other cells leave Handled false and the grid paints
            // them itself.
            if (e.RowIndex == -1)
            {
                PaintHeaderCell(e);
            }
        }

        private static string[][] SerializeDataGridRowsTo2dStringArray(DataGridView __dataGridView)
        {
            var dataGridView = __dataGridView;
            // One extra row holds the header, so grid row i lands at tableData[i + 1].
            var tableData = new string[dataGridView.Rows.Count + 1][];
			int[] serializedColumnsIndex = new int[dataGridView.Columns.Count];
			// -1 marks display positions that hold no exported column.
			for (int i = 0; i < serializedColumnsIndex.Length; i++) serializedColumnsIndex[i] = -1;
			var columnsToSerializeCount = 0;
            
            // count # of visible columns
			for  (int i = 0; i < dataGridView.Columns.Count; i++)
            {
                // Hidden columns and columns with an empty header, such as the spark line columns,
                // are left out of the export.
                if (dataGridView.Columns[i].Visible == false || dataGridView.Columns[i].HeaderText == "") continue;

                // Storing by DisplayIndex orders the output as the user sees it. For example, if
                // the column with Index 5 is dragged to the front, slot 0 holds 5 and that column
                // is exported first.
                serializedColumnsIndex[dataGridView.Columns[i].DisplayIndex] = dataGridView.Columns[i].Index;
                columnsToSerializeCount++;
            }

            int column = 0;
            
            // make header
            tableData[0] = new string[columnsToSerializeCount];
            foreach (int sIdx in serializedColumnsIndex)
            {
                if (sIdx < 0) continue;
                var serializedColumn = dataGridView.Columns[sIdx];
                if (serializedColumn.Visible == false || serializedColumn.HeaderText == "") continue;

                tableData[0][column++] = serializedColumn.HeaderText;
            }

            // ***They are packaged in serialized order
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                column = 0;
                tableData[row.Index + 1] = new string[columnsToSerializeCount];
                foreach (var sIdx in serializedColumnsIndex)
                {
                    if (sIdx < 0) continue;
                    var serializedColumn = dataGridView.Columns[sIdx];
                    if (serializedColumn.Visible == false || serializedColumn.HeaderText == "") continue;

                    // For an int array, only the last element is written, so {3, 7, 4} exports as
                    // "4".
                    if (dataGridView[serializedColumn.Index, row.Index].ValueType.Name.Equals("Int32[]"))
                    {
                        var vals = dataGridView[serializedColumn.Index, row.Index].Value as int[];
                        if (vals != null && vals.Length > 0)
                        {
                            string value = vals[vals.Length - 1].ToString();
                            if (value != null)
                                tableData[row.Index + 1][column++] = value;
                        }
                    }
                    else
                    {
                        // FormattedValue applies the column's format, such as "N0" or "N1", so the
                        // exported text matches what the grid shows.
                        string value = dataGridView[serializedColumn.Index, row.Index].FormattedValue.ToString();
                        if (value != null)
                            tableData[row.Index + 1][column++] = value;
                    }
                }
            }
            return tableData;
        }

        private void PaintHeaderCell(DataGridViewCellPaintingEventArgs e)
        {
            // Handled stops the default header painting, so the drawing below replaces it. The
            // closing e.Paint call then adds the header text.
            e.Handled = true;

            var bounds = e.CellBounds;
            // The highlight needs a bound list, because the arrow direction is read from
            // ItsChannels.
            if (ItsSelectedColumnIndex != -1 && e.ColumnIndex == ItsSelectedColumnIndex && ItsChannels != null)
                {
                    using (var startingGradientColor = new LinearGradientBrush(new Point(bounds.Left, bounds.Top - 1), new Point(bounds.Left, bounds.Bottom), ItsLightHeaderColor, ItsDarkHeaderColor))
                    {
                        e.Graphics.FillRectangle(startingGradientColor, bounds);
                    }
    
                    switch (ItsChannels.ItsSortDirection)
                    {
                        case ListSortDirection.Descending:
                            // Any direction other than Descending, including None, draws the
                            // ascending arrow.
                            e.Graphics.DrawImage(Resources.SortDescending, e.CellBounds.Left, e.CellBounds.Top + 2);
                            break;
                        default:
                            e.Graphics.DrawImage(Resources.SortAscending, e.CellBounds.Left, e.CellBounds.Top + 2);
                            break;
                    }
                }
                else
                {
                    using (var startingGradientColor = new LinearGradientBrush(new Point(bounds.Left, bounds.Top - 1), new Point(bounds.Left, bounds.Bottom), ItsLightHeaderColor, ItsDarkHeaderColor))
                    {
                        e.Graphics.FillRectangle(startingGradientColor, bounds);
                    }
                }
                
                // bottom line
                using (var dark = new Pen(Color.FromArgb(85, 86, 87)))
                {
                    e.Graphics.DrawLine(dark, bounds.Left, bounds.Bottom - 1, bounds.Right - 1, bounds.Bottom - 1);
                }
                                 
                // draw sides
                if ((e.ColumnIndex != 0) && (e.ColumnIndex != ItsDataGridView.Columns.Count - 1))
                {
                    using (var bright = new Pen(Color.FromArgb(105, 255, 255, 255)))
                    {
                        e.Graphics.DrawLine(bright, bounds.Left, bounds.Top, bounds.Left, bounds.Bottom - 2);
                    }
                }

                using (var dark = new Pen(Color.FromArgb(45, 0, 0, 0)))
                {
                    e.Graphics.DrawLine(dark, bounds.Right - 1, bounds.Top, bounds.Right - 1, bounds.Bottom - 2);
                }

                // Painting only the foreground, error icon and focus puts the header text over the
                // custom background without repainting the default background.
                e.Paint(e.ClipBounds, DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus);
        }

        protected override void Dispose(bool disposing)
        {
            // Owned components are released only on an explicit dispose, but the base class is
            // always called.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates sixteen columns but adds only eight to the grid, so the rest neither display nor
        /// export. Each DataPropertyName binds a column to the Channel property of that name.
        /// BeginInit/EndInit and SuspendLayout/ResumeLayout wrap the setup so the grid applies all
        /// column changes together.
        /// </summary>
        private void InitializeComponent()
        {
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new DataGridViewCellStyle();
            var dataGridViewCellStyle4 = new DataGridViewCellStyle();
            var dataGridViewCellStyle5 = new DataGridViewCellStyle();
            var dataGridViewCellStyle6 = new DataGridViewCellStyle();
            var dataGridViewCellStyle7 = new DataGridViewCellStyle();
            var dataGridViewCellStyle8 = new DataGridViewCellStyle();
            var dataGridViewCellStyle9 = new DataGridViewCellStyle();
            var dataGridViewCellStyle10 = new DataGridViewCellStyle();
            var dataGridViewCellStyle11 = new DataGridViewCellStyle();
            var dataGridViewCellStyle12 = new DataGridViewCellStyle();
            var dataGridViewCellStyle13 = new DataGridViewCellStyle();
            var dataGridViewCellStyle14 = new DataGridViewCellStyle();
            var dataGridViewCellStyle15 = new DataGridViewCellStyle();
            var dataGridViewCellStyle16 = new DataGridViewCellStyle();
            technologyColumn = new DataGridViewTextBoxColumn();
            typeColumn = new DataGridViewTextBoxColumn();
            airtimeColumn = new DataGridViewTextBoxColumn();
            totalDevicesColumn = new DataGridViewTextBoxColumn();
            devicesSparkLineColumn = new SparkLineColumn();
            totalUtilizationColumn = new DataGridViewTextBoxColumn();
            maxUtilizationColumn = new DataGridViewTextBoxColumn();
            meanUtilizationColumn = new DataGridViewTextBoxColumn();
            totalDevices = new DataGridViewTextBoxColumn();
            utilizationColumn = new DataGridViewTextBoxColumn();
            utilizationSparkLineColumn = new SparkLineColumn();
            maxSNRColumn = new DataGridViewTextBoxColumn();
            sparkLineColumn = new DataGridViewTextBoxColumn();
            maxRssiColumn = new DataGridViewTextBoxColumn();
            meanRssiColumn = new DataGridViewTextBoxColumn();
            minRssiColumn = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)ItsDataGridView).BeginInit();
            SuspendLayout();
            // 
            // ItsDataGridView
            // 
            ItsDataGridView.Columns.AddRange(new DataGridViewColumn[] { technologyColumn, typeColumn, airtimeColumn, totalDevicesColumn, devicesSparkLineColumn, totalUtilizationColumn, maxUtilizationColumn, meanUtilizationColumn });
            ItsDataGridView.Size = new Size(797, 370);
            // 
            // technologyColumn
            // 
            technologyColumn.DataPropertyName = "Network";
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            technologyColumn.DefaultCellStyle = dataGridViewCellStyle1;
            technologyColumn.FillWeight = 73.8764F;
            technologyColumn.HeaderText = "Network";
            technologyColumn.MaxInputLength = 30;
            technologyColumn.MinimumWidth = 60;
            technologyColumn.Name = "technologyColumn";
            // 
            // typeColumn
            // 
            typeColumn.DataPropertyName = "ChannelLabel";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle2.Format = "N0";
            dataGridViewCellStyle2.NullValue = null;
            typeColumn.DefaultCellStyle = dataGridViewCellStyle2;
            typeColumn.FillWeight = 64.64185F;
            typeColumn.HeaderText = "ChannelLabel";
            typeColumn.MinimumWidth = 50;
            typeColumn.Name = "typeColumn";
            // 
            // airtimeColumn
            // 
            airtimeColumn.DataPropertyName = "Frequency";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.Format = "N1";
            dataGridViewCellStyle3.NullValue = null;
            airtimeColumn.DefaultCellStyle = dataGridViewCellStyle3;
            airtimeColumn.FillWeight = 73.8764F;
            airtimeColumn.HeaderText = "Frequency";
            airtimeColumn.MinimumWidth = 43;
            airtimeColumn.Name = "airtimeColumn";
            // 
            // totalDevicesColumn
            // 
            totalDevicesColumn.DataPropertyName = "TotalDevices";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
            totalDevicesColumn.DefaultCellStyle = dataGridViewCellStyle4;
            totalDevicesColumn.HeaderText = "TotalDevices";
            totalDevicesColumn.MinimumWidth = 57;
            totalDevicesColumn.Name = "totalDevicesColumn";
            // 
            // devicesSparkLineColumn
            // 
            devicesSparkLineColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            devicesSparkLineColumn.DataPropertyName = "TotalDevicesSparkLine";
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleRight;
            devicesSparkLineColumn.DefaultCellStyle = dataGridViewCellStyle5;
            devicesSparkLineColumn.FillWeight = 92.3455F;
            devicesSparkLineColumn.HeaderText = "";
            devicesSparkLineColumn.MinimumWidth = 60;
            devicesSparkLineColumn.Name = "devicesSparkLineColumn";
            devicesSparkLineColumn.SortMode = DataGridViewColumnSortMode.Automatic;
            devicesSparkLineColumn.Width = 107;
            // 
            // totalUtilizationColumn
            // 
            totalUtilizationColumn.DataPropertyName = "TotalUtilization";
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.Format = "N0";
            dataGridViewCellStyle6.NullValue = null;
            totalUtilizationColumn.DefaultCellStyle = dataGridViewCellStyle6;
            totalUtilizationColumn.FillWeight = 92.3455F;
            totalUtilizationColumn.HeaderText = "TotalUtilization";
            totalUtilizationColumn.MaxInputLength = 10;
            totalUtilizationColumn.MinimumWidth = 50;
            totalUtilizationColumn.Name = "totalUtilizationColumn";
            // 
            // maxUtilizationColumn
            // 
            maxUtilizationColumn.DataPropertyName = "MaxUtilization";
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.Format = "N0";
            dataGridViewCellStyle7.NullValue = null;
            maxUtilizationColumn.DefaultCellStyle = dataGridViewCellStyle7;
            maxUtilizationColumn.FillWeight = 92.3455F;
            maxUtilizationColumn.HeaderText = "MaxUtilization";
            maxUtilizationColumn.MinimumWidth = 40;
            maxUtilizationColumn.Name = "maxUtilizationColumn";
            // 
            // meanUtilizationColumn
            // 
            meanUtilizationColumn.DataPropertyName = "MeanUtilization";
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.Format = "N0";
            meanUtilizationColumn.DefaultCellStyle = dataGridViewCellStyle8;
            meanUtilizationColumn.FillWeight = 92.3455F;
            meanUtilizationColumn.HeaderText = "MeanUtilization";
            meanUtilizationColumn.MinimumWidth = 60;
            meanUtilizationColumn.Name = "meanUtilizationColumn";
            // 
            // totalDevices
            // 
            totalDevices.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            totalDevices.DataPropertyName = "Network";
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleCenter;
            totalDevices.DefaultCellStyle = dataGridViewCellStyle9;
            totalDevices.FillWeight = 80F;
            totalDevices.HeaderText = "Network";
            totalDevices.MaxInputLength = 30;
            totalDevices.MinimumWidth = 30;
            totalDevices.Name = "totalDevices";
            totalDevices.Width = 122;
            // 
            // utilizationColumn
            // 
            utilizationColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            utilizationColumn.DataPropertyName = "ChannelLabel";
            dataGridViewCellStyle10.Alignment = DataGridViewContentAlignment.MiddleRight;
            utilizationColumn.DefaultCellStyle = dataGridViewCellStyle10;
            utilizationColumn.FillWeight = 70F;
            utilizationColumn.HeaderText = "ChannelLabel";
            utilizationColumn.Name = "utilizationColumn";
            utilizationColumn.Width = 106;
            // 
            // utilizationSparkLineColumn
            // 
            utilizationSparkLineColumn.DataPropertyName = "TotalDevicesSparkLine";
            dataGridViewCellStyle11.Alignment = DataGridViewContentAlignment.MiddleRight;
            utilizationSparkLineColumn.DefaultCellStyle = dataGridViewCellStyle11;
            utilizationSparkLineColumn.HeaderText = "";
            utilizationSparkLineColumn.Name = "utilizationSparkLineColumn";
            utilizationSparkLineColumn.Width = 107;
            // 
            // maxSNRColumn
            // 
            maxSNRColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            maxSNRColumn.DataPropertyName = "Frequency";
            dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleRight;
            maxSNRColumn.DefaultCellStyle = dataGridViewCellStyle12;
            maxSNRColumn.FillWeight = 80F;
            maxSNRColumn.HeaderText = "Frequency";
            maxSNRColumn.Name = "maxSNRColumn";
            maxSNRColumn.Width = 122;
            // 
            // sparkLineColumn
            // 
            sparkLineColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            sparkLineColumn.DataPropertyName = "TotalUtilizationSparkLine";
            dataGridViewCellStyle13.Alignment = DataGridViewContentAlignment.MiddleRight;
            sparkLineColumn.DefaultCellStyle = dataGridViewCellStyle13;
            sparkLineColumn.FillWeight = 80F;
            sparkLineColumn.HeaderText = "";
            sparkLineColumn.MaxInputLength = 10;
            sparkLineColumn.Name = "sparkLineColumn";
            sparkLineColumn.Width = 152;
            // 
            // maxRssiColumn
            // 
            maxRssiColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            maxRssiColumn.DataPropertyName = "MaxUtilization";
            dataGridViewCellStyle14.Alignment = DataGridViewContentAlignment.MiddleRight;
            maxRssiColumn.DefaultCellStyle = dataGridViewCellStyle14;
            maxRssiColumn.HeaderText = "TotalUtilization";
            maxRssiColumn.MaxInputLength = 10;
            maxRssiColumn.Name = "maxRssiColumn";
            maxRssiColumn.Width = 152;
            // 
            // meanRssiColumn
            // 
            meanRssiColumn.DataPropertyName = "TotalDevices";
            dataGridViewCellStyle15.Alignment = DataGridViewContentAlignment.MiddleRight;
            meanRssiColumn.DefaultCellStyle = dataGridViewCellStyle15;
            meanRssiColumn.HeaderText = "TotalDevices";
            meanRssiColumn.Name = "meanRssiColumn";
            meanRssiColumn.Width = 124;
            // 
            // minRssiColumn
            // 
            minRssiColumn.DataPropertyName = "MinUtilization";
            dataGridViewCellStyle16.Alignment = DataGridViewContentAlignment.MiddleRight;
            minRssiColumn.DefaultCellStyle = dataGridViewCellStyle16;
            minRssiColumn.HeaderText = "MinUtilization";
            minRssiColumn.Name = "minRssiColumn";
            minRssiColumn.Width = 125;
            // 
            // ChannelTableView
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "ChannelTableView";
            Size = new Size(797, 370);
            ((ISupportInitialize)ItsDataGridView).EndInit();
            ResumeLayout(false);
        }

        #endregion Methods 
    }
}
