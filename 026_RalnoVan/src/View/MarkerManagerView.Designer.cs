namespace RalnoVan.View
{
   partial class MarkerManagerView
   {
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;
      private System.Drawing.Color itsDarkColor = System.Drawing.Color.FromArgb(154, 154, 154);
      private System.Drawing.Color itsLightColor = System.Drawing.Color.FromArgb(204, 204, 204);
      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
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
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
         System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
         this.ItsBackgroundPanel = new ColorGroupBox();
         this.CiscoMarkers = new System.Windows.Forms.DataGridView();
         this.ColumnColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.colLocation = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.colLatitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.colLongitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.colAltitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.colAccuracy = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.Accuracy = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.Altitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.Longitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.Latitude = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.Location = new System.Windows.Forms.DataGridViewTextBoxColumn();
         this.ItsBackgroundPanel.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.CiscoMarkers)).BeginInit();
         this.SuspendLayout();
         // 
         // ItsBackgroundPanel
         // 
         this.ItsBackgroundPanel.BorderColor = System.Drawing.Color.Lime;
         this.ItsBackgroundPanel.Controls.Add(this.CiscoMarkers);
         this.ItsBackgroundPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.ItsBackgroundPanel.ForeColor = System.Drawing.Color.Lime;
         this.ItsBackgroundPanel.Location = new System.Drawing.Point(0, 0);
         this.ItsBackgroundPanel.Name = "ItsBackgroundPanel";
         this.ItsBackgroundPanel.Padding = new System.Windows.Forms.Padding(6);
         this.ItsBackgroundPanel.Size = new System.Drawing.Size(260, 303);
         this.ItsBackgroundPanel.TabIndex = 0;
         this.ItsBackgroundPanel.TabStop = false;
         this.ItsBackgroundPanel.Text = "Infrastructure Locations";
         // 
         // CiscoMarkers
         // 
         this.CiscoMarkers.AllowUserToAddRows = false;
         this.CiscoMarkers.AllowUserToDeleteRows = false;
         this.CiscoMarkers.AllowUserToOrderColumns = true;
         this.CiscoMarkers.AllowUserToResizeColumns = false;
         this.CiscoMarkers.AllowUserToResizeRows = false;
         this.CiscoMarkers.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
         this.CiscoMarkers.BackgroundColor = System.Drawing.Color.Black;
         this.CiscoMarkers.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
         dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
         dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ControlDark;
         dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
         dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
         dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
         dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
         this.CiscoMarkers.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
         this.CiscoMarkers.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
         this.CiscoMarkers.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnColor,
            this.colLocation,
            this.colLatitude,
            this.colLongitude,
            this.colAltitude,
            this.colAccuracy});
         dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
         dataGridViewCellStyle2.BackColor = System.Drawing.Color.Black;
         dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Lime;
         dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(55)))), ((int)(((byte)(55)))), ((int)(((byte)(55))))); ;
         dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
         dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
         this.CiscoMarkers.DefaultCellStyle = dataGridViewCellStyle2;
         this.CiscoMarkers.Dock = System.Windows.Forms.DockStyle.Fill;
         this.CiscoMarkers.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically; ;
         this.CiscoMarkers.GridColor = System.Drawing.Color.FromArgb(40, 40, 40);
         this.CiscoMarkers.Location = new System.Drawing.Point(6, 19);
         this.CiscoMarkers.MultiSelect = false;
         this.CiscoMarkers.Name = "CiscoMarkers";
         dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
         dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
         dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
         dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
         dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
         dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
         this.CiscoMarkers.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
         this.CiscoMarkers.RowHeadersVisible = false;
         this.CiscoMarkers.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
         this.CiscoMarkers.ShowCellErrors = false;
         this.CiscoMarkers.ShowCellToolTips = false;
         this.CiscoMarkers.ShowEditingIcon = false;
         this.CiscoMarkers.ShowRowErrors = false;
         this.CiscoMarkers.Size = new System.Drawing.Size(248, 278);
         this.CiscoMarkers.TabIndex = 0;
         this.CiscoMarkers.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(CiscoMarkers_CellPainting);
         // 
         // ColumnColor
         // 
         this.ColumnColor.FillWeight = 30.45685F;
         this.ColumnColor.HeaderText = RalnoVan.Settings.Resources.EmptyBlockDefaultDescription;
         this.ColumnColor.Name = "colColors";
         // 
         // colLocation
         // 
         this.colLocation.DataPropertyName = "Name";
         dataGridViewCellStyle8.Format = "N10";
         dataGridViewCellStyle8.NullValue = null;
         this.colLocation.DefaultCellStyle = dataGridViewCellStyle8;
         this.colLocation.FillWeight = 113.9086F;
         this.colLocation.HeaderText = "Location";
         this.colLocation.Name = "Name";
         // 
         // colLatitude
         // 
         this.colLatitude.DataPropertyName = "StrLatitude";
         dataGridViewCellStyle4.Format = "N10";
         dataGridViewCellStyle4.NullValue = null;
         this.colLatitude.DefaultCellStyle = dataGridViewCellStyle4;
         this.colLatitude.FillWeight = 113.9086F;
         this.colLatitude.HeaderText = "Latitude";
         this.colLatitude.Name = "Latitude";
         // 
         // colLongitude
         // 
         this.colLongitude.DataPropertyName = "StrLongitude";
         dataGridViewCellStyle5.Format = "N10";
         dataGridViewCellStyle5.NullValue = null;
         this.colLongitude.DefaultCellStyle = dataGridViewCellStyle5;
         this.colLongitude.FillWeight = 113.9086F;
         this.colLongitude.HeaderText = "Longitude";
         this.colLongitude.Name = "Longitude";
         // 
         // colAltitude
         // 
         this.colAltitude.DataPropertyName = "Altitude";
         dataGridViewCellStyle6.Format = "N10";
         dataGridViewCellStyle6.NullValue = null;
         this.colAltitude.DefaultCellStyle = dataGridViewCellStyle6;
         this.colAltitude.FillWeight = 113.9086F;
         this.colAltitude.HeaderText = "Altitude";
         this.colAltitude.Name = "Altitude";
         // 
         // colAccuracy
         // 
         this.colAccuracy.DataPropertyName = "Accuracy";
         dataGridViewCellStyle7.Format = "N10";
         dataGridViewCellStyle7.NullValue = null;
         this.colAccuracy.DefaultCellStyle = dataGridViewCellStyle7;
         this.colAccuracy.FillWeight = 113.9086F;
         this.colAccuracy.HeaderText = "Accuracy";
         this.colAccuracy.Name = "Accuracy";
         // 
         // Accuracy
         // 
         this.Accuracy.DataPropertyName = "Accuracy";
         this.Accuracy.HeaderText = "Accuracy";
         this.Accuracy.Name = "Accuracy";
         this.Accuracy.Width = 50;
         // 
         // Altitude
         // 
         this.Altitude.DataPropertyName = "Altitude";
         this.Altitude.HeaderText = "Altitude";
         this.Altitude.Name = "Altitude";
         this.Altitude.Width = 50;
         // 
         // Longitude
         // 
         this.Longitude.DataPropertyName = "Longitude";
         this.Longitude.HeaderText = "Longitude";
         this.Longitude.Name = "Longitude";
         this.Longitude.Width = 51;
         // 
         // Latitude
         // 
         this.Latitude.DataPropertyName = "Latitude";
         this.Latitude.HeaderText = "Latitude";
         this.Latitude.Name = "Latitude";
         this.Latitude.Width = 50;
         // 
         // Location
         // 
         this.Location.DataPropertyName = "Name";
         this.Location.HeaderText = "Location";
         this.Location.Name = "Location";
         this.Location.Width = 50;
         // 
         // MarkerManagerView
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.BackColor = System.Drawing.Color.Black;
         this.Controls.Add(this.ItsBackgroundPanel);
         this.Name = "MarkerManagerView";
         this.Size = new System.Drawing.Size(260, 303);
         this.ItsBackgroundPanel.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.CiscoMarkers)).EndInit();
         this.ResumeLayout(false);

      }
      #endregion
      private ColorGroupBox ItsBackgroundPanel;
      private System.Windows.Forms.DataGridView CiscoMarkers;
      private System.Windows.Forms.DataGridViewTextBoxColumn ColumnColor;
      private System.Windows.Forms.DataGridViewTextBoxColumn colLocation;
      private System.Windows.Forms.DataGridViewTextBoxColumn colLatitude;
      private System.Windows.Forms.DataGridViewTextBoxColumn colLongitude;
      private System.Windows.Forms.DataGridViewTextBoxColumn colAltitude;
      private System.Windows.Forms.DataGridViewTextBoxColumn Location;
      private System.Windows.Forms.DataGridViewTextBoxColumn Latitude;
      private System.Windows.Forms.DataGridViewTextBoxColumn Longitude;
      private System.Windows.Forms.DataGridViewTextBoxColumn Altitude;
      private System.Windows.Forms.DataGridViewTextBoxColumn Accuracy;
      private System.Windows.Forms.DataGridViewTextBoxColumn colAccuracy;
   }
}
