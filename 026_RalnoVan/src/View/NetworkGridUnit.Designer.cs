using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace RalnoVan.View
{
    sealed partial class NetworkGridUnit
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            this.NetworksGridView = new System.Windows.Forms.DataGridView();
            this.checkedColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.wifiTextColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rssiColumn = new SparkLineColumn();
            this.channelColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.defaultPhyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.manufacturerColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.maxPhyRateColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bandColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.firstSeenColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.securityColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sSIDColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.macAddressColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.rssiPeakColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.noneDisplayLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.NetworksGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // NetworksGridView
            // 
            this.NetworksGridView.AllowUserToAddRows = false;
            this.NetworksGridView.AllowUserToDeleteRows = false;
            this.NetworksGridView.AllowUserToOrderColumns = true;
            this.NetworksGridView.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(55)))), ((int)(((byte)(55)))));
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            this.NetworksGridView.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.NetworksGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.NetworksGridView.BackgroundColor = System.Drawing.Color.Black;
            this.NetworksGridView.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Gray;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.NetworksGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.NetworksGridView.ColumnHeadersHeight = 22;
            this.NetworksGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.NetworksGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.checkedColumn,
            this.wifiTextColumn,
            this.rssiColumn,
            this.channelColumn,
            this.defaultPhyColumn,
            this.manufacturerColumn,
            this.maxPhyRateColumn,
            this.bandColumn,
            this.firstSeenColumn,
            this.securityColumn,
            this.sSIDColumn,
            this.macAddressColumn,
            this.rssiPeakColumn});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.Color.LimeGreen;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(55)))), ((int)(((byte)(55)))));
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.NetworksGridView.DefaultCellStyle = dataGridViewCellStyle3;
            this.NetworksGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NetworksGridView.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(40)))), ((int)(((byte)(40)))), ((int)(((byte)(40)))));
            this.NetworksGridView.Location = new System.Drawing.Point(0, 0);
            this.NetworksGridView.MultiSelect = false;
            this.NetworksGridView.Name = "NetworksGridView";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.DimGray;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.NetworksGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.NetworksGridView.RowHeadersVisible = false;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.Black;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(55)))), ((int)(((byte)(55)))));
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            this.NetworksGridView.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.NetworksGridView.ShowCellErrors = false;
            this.NetworksGridView.ShowCellToolTips = false;
            this.NetworksGridView.ShowEditingIcon = false;
            this.NetworksGridView.ShowRowErrors = false;
            this.NetworksGridView.Size = new System.Drawing.Size(797, 370);
            this.NetworksGridView.TabIndex = 3;
            this.NetworksGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.WifiTableDataGridView_ColumnHeaderMouseClick);
            this.NetworksGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.WifiTableDataGridView_CellPainting);
            this.NetworksGridView.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.WifiTableDataGridView_DataBindingComplete);
            // 
            // checkedColumn
            // 
            this.checkedColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.checkedColumn.DataPropertyName = "Graph";
            this.checkedColumn.FillWeight = 50F;
            this.checkedColumn.Frozen = true;
            this.checkedColumn.HeaderText = global::RalnoVan.Properties.Resources.EmptyBlockDefaultDescription;
            this.checkedColumn.MinimumWidth = 30;
            this.checkedColumn.Name = "checkedColumn";
            this.checkedColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.checkedColumn.Width = 30;
            // 
            // wifiTextColumn
            // 
            this.wifiTextColumn.DataPropertyName = "WifiText";
            this.wifiTextColumn.FillWeight = 120F;
            this.wifiTextColumn.HeaderText = "Network";
            this.wifiTextColumn.MinimumWidth = 65;
            this.wifiTextColumn.Name = "wifiTextColumn";
            // 
            // rssiColumn
            // 
            this.rssiColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.rssiColumn.DataPropertyName = "Rssi";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.rssiColumn.DefaultCellStyle = dataGridViewCellStyle6;
            this.rssiColumn.HeaderText = "Current dBm";
            this.rssiColumn.MinimumWidth = 50;
            this.rssiColumn.Name = "Rssi";
            this.rssiColumn.ReadOnly = true;
            this.rssiColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.rssiColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.rssiColumn.Width = 82;
            // 
            // channelColumn
            // 
            this.channelColumn.DataPropertyName = "ChannelOrFrequencyText";
            this.channelColumn.FillWeight = 70F;
            this.channelColumn.HeaderText = "Channel";
            this.channelColumn.MinimumWidth = 60;
            this.channelColumn.Name = "channelColumn";
            // 
            // defaultPhyColumn
            // 
            this.defaultPhyColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.defaultPhyColumn.DataPropertyName = "DisplayPhyName";
            this.defaultPhyColumn.HeaderText = "PHY";
            this.defaultPhyColumn.MinimumWidth = 60;
            this.defaultPhyColumn.Name = "defaultPhyColumn";
            // 
            // manufacturerColumn
            // 
            this.manufacturerColumn.DataPropertyName = "OuiDescription";
            this.manufacturerColumn.FillWeight = 50F;
            this.manufacturerColumn.HeaderText = "OuiDescription";
            this.manufacturerColumn.MinimumWidth = 57;
            this.manufacturerColumn.Name = "manufacturerColumn";
            // 
            // maxPhyRateColumn
            // 
            this.maxPhyRateColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.maxPhyRateColumn.DataPropertyName = "MaxPhyRate";
            dataGridViewCellStyle7.Format = "N0";
            dataGridViewCellStyle7.NullValue = null;
            this.maxPhyRateColumn.DefaultCellStyle = dataGridViewCellStyle7;
            this.maxPhyRateColumn.FillWeight = 80F;
            this.maxPhyRateColumn.HeaderText = "Max Phy";
            this.maxPhyRateColumn.MinimumWidth = 20;
            this.maxPhyRateColumn.Name = "maxPhyRateColumn";
            this.maxPhyRateColumn.Width = 58;
            // 
            // bandColumn
            // 
            this.bandColumn.DataPropertyName = "BandText";
            this.bandColumn.FillWeight = 80F;
            this.bandColumn.HeaderText = "BandText";
            this.bandColumn.MinimumWidth = 55;
            this.bandColumn.Name = "bandColumn";
            // 
            // firstSeenColumn
            // 
            this.firstSeenColumn.DataPropertyName = "FirstSeenTime";
            this.firstSeenColumn.FillWeight = 80F;
            this.firstSeenColumn.HeaderText = "First Seen Time";
            this.firstSeenColumn.MinimumWidth = 15;
            this.firstSeenColumn.Name = "firstSeenColumn";
            this.firstSeenColumn.Visible = false;
            // 
            // securityColumn
            // 
            this.securityColumn.DataPropertyName = "DisplaySecType";
            this.securityColumn.HeaderText = "Security";
            this.securityColumn.MinimumWidth = 70;
            this.securityColumn.Name = "securityColumn";
            // 
            // sSIDColumn
            // 
            this.sSIDColumn.DataPropertyName = "Ssid";
            this.sSIDColumn.FillWeight = 70F;
            this.sSIDColumn.HeaderText = "SSID";
            this.sSIDColumn.MinimumWidth = 40;
            this.sSIDColumn.Name = "sSIDColumn";
            // 
            // macAddressColumn
            // 
            this.macAddressColumn.DataPropertyName = "MacAddress";
            this.macAddressColumn.FillWeight = 80F;
            this.macAddressColumn.HeaderText = "MAC Address";
            this.macAddressColumn.MinimumWidth = 60;
            this.macAddressColumn.Name = "macAddressColumn";
            // 
            // rssiPeakColumn
            // 
            this.rssiPeakColumn.DataPropertyName = "RssiPeak";
            this.rssiPeakColumn.HeaderText = "RssiPeak";
            this.rssiPeakColumn.Name = "rssiPeakColumn";
            this.rssiPeakColumn.Visible = false;
            // 
            // noneDisplayLabel
            // 
            this.noneDisplayLabel.AutoSize = true;
            this.noneDisplayLabel.BackColor = System.Drawing.Color.Black;
            this.noneDisplayLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.noneDisplayLabel.ForeColor = System.Drawing.Color.White;
            this.noneDisplayLabel.Location = new System.Drawing.Point(165, 104);
            this.noneDisplayLabel.MaximumSize = new System.Drawing.Size(280, 0);
            this.noneDisplayLabel.Name = "noneDisplayLabel";
            this.noneDisplayLabel.Size = new System.Drawing.Size(175, 13);
            this.noneDisplayLabel.TabIndex = 4;
            this.noneDisplayLabel.Text = "Click ! above to start capture.";
            this.noneDisplayLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // NetworkGridUnit
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.noneDisplayLabel);
            this.Controls.Add(this.NetworksGridView);
            this.Name = "NetworkGridUnit";
            this.Size = new System.Drawing.Size(797, 370);
            ((System.ComponentModel.ISupportInitialize)(this.NetworksGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridViewTextBoxColumn wifiTextColumn;
        private DataGridView NetworksGridView;
        private DataGridViewCheckBoxColumn checkedColumn;
        private Label noneDisplayLabel;
        private DataGridViewTextBoxColumn rssiPeakColumn;
        private DataGridViewTextBoxColumn securityColumn;
        private DataGridViewTextBoxColumn channelColumn;
        private DataGridViewTextBoxColumn firstSeenColumn;
        private DataGridViewTextBoxColumn bandColumn;
        private SparkLineColumn rssiColumn;
        private DataGridViewTextBoxColumn maxPhyRateColumn;
        private DataGridViewTextBoxColumn manufacturerColumn;
        private DataGridViewTextBoxColumn defaultPhyColumn;
        private DataGridViewTextBoxColumn sSIDColumn;
        private DataGridViewTextBoxColumn macAddressColumn;
    }
}
