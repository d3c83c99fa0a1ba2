namespace RalnoVan.View
{
    partial class HardwareConfigurationView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HardwareConfigurationView));
            this.deleteConfigurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.combinedGroupBox = new RalnoVan.View.ColorGroupBox();
            this.bandWidthCombobox = new System.Windows.Forms.ComboBox();
            this.bandWidthLabel = new System.Windows.Forms.Label();
            this.applyToBackgroundLabel = new System.Windows.Forms.Label();
            this.backgroundNickNameBox = new System.Windows.Forms.NumericUpDown();
            this.applyConfigBackgroundButton = new System.Windows.Forms.Button();
            this.deleteCurrentConfigButton = new System.Windows.Forms.Button();
            this.saveCurrentConfigButton = new System.Windows.Forms.Button();
            this.updateConfigButton = new System.Windows.Forms.Button();
            this.sweepTimeLabel = new System.Windows.Forms.Label();
            this.dwellTimemsLabel = new System.Windows.Forms.Label();
            this.stopMhzLabel = new System.Windows.Forms.Label();
            this.startMhzLabel = new System.Windows.Forms.Label();
            this.centerMhzLabel = new System.Windows.Forms.Label();
            this.spanLabel = new System.Windows.Forms.Label();
            this.configurationDropDownComboBox = new System.Windows.Forms.ComboBox();
            this.dwellTimeBox = new System.Windows.Forms.NumericUpDown();
            this.stepSizeBox = new System.Windows.Forms.NumericUpDown();
            this.stopMHzBox = new System.Windows.Forms.NumericUpDown();
            this.startMHzBox = new System.Windows.Forms.NumericUpDown();
            this.spanMhzBox = new System.Windows.Forms.NumericUpDown();
            this.centerMhzBox = new System.Windows.Forms.NumericUpDown();
            this.combinedGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.backgroundNickNameBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dwellTimeBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stepSizeBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.stopMHzBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startMHzBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spanMhzBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.centerMhzBox)).BeginInit();
            this.SuspendLayout();
            // 
            // deleteConfigurationToolStripMenuItem
            // 
            this.deleteConfigurationToolStripMenuItem.Name = "deleteConfigurationToolStripMenuItem";
            this.deleteConfigurationToolStripMenuItem.Size = new System.Drawing.Size(175, 22);
            this.deleteConfigurationToolStripMenuItem.Text = "Delete Configuration";
            // 
            // combinedGroupBox
            // 
            this.combinedGroupBox.BackColor = System.Drawing.Color.Black;
            this.combinedGroupBox.BorderColor = System.Drawing.Color.Lime;
            this.combinedGroupBox.Controls.Add(this.bandWidthCombobox);
            this.combinedGroupBox.Controls.Add(this.bandWidthLabel);
            this.combinedGroupBox.Controls.Add(this.applyToBackgroundLabel);
            this.combinedGroupBox.Controls.Add(this.backgroundNickNameBox);
            this.combinedGroupBox.Controls.Add(this.applyConfigBackgroundButton);
            this.combinedGroupBox.Controls.Add(this.deleteCurrentConfigButton);
            this.combinedGroupBox.Controls.Add(this.saveCurrentConfigButton);
            this.combinedGroupBox.Controls.Add(this.updateConfigButton);
            this.combinedGroupBox.Controls.Add(this.sweepTimeLabel);
            this.combinedGroupBox.Controls.Add(this.dwellTimemsLabel);
            this.combinedGroupBox.Controls.Add(this.stopMhzLabel);
            this.combinedGroupBox.Controls.Add(this.startMhzLabel);
            this.combinedGroupBox.Controls.Add(this.centerMhzLabel);
            this.combinedGroupBox.Controls.Add(this.spanLabel);
            this.combinedGroupBox.Controls.Add(this.configurationDropDownComboBox);
            this.combinedGroupBox.Controls.Add(this.dwellTimeBox);
            this.combinedGroupBox.Controls.Add(this.stepSizeBox);
            this.combinedGroupBox.Controls.Add(this.stopMHzBox);
            this.combinedGroupBox.Controls.Add(this.startMHzBox);
            this.combinedGroupBox.Controls.Add(this.spanMhzBox);
            this.combinedGroupBox.Controls.Add(this.centerMhzBox);
            this.combinedGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.combinedGroupBox.ForeColor = System.Drawing.Color.Lime;
            this.combinedGroupBox.Location = new System.Drawing.Point(0, 0);
            this.combinedGroupBox.Name = "combinedGroupBox";
            this.combinedGroupBox.Size = new System.Drawing.Size(252, 272);
            this.combinedGroupBox.TabIndex = 0;
            this.combinedGroupBox.TabStop = false;
            this.combinedGroupBox.Text = "Configuration";
            // 
            // bandWidthCombobox
            // 
            this.bandWidthCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bandWidthCombobox.FormattingEnabled = true;
            this.bandWidthCombobox.Location = new System.Drawing.Point(138, 191);
            this.bandWidthCombobox.MaxDropDownItems = 16;
            this.bandWidthCombobox.Name = "bandWidthCombobox";
            this.bandWidthCombobox.Size = new System.Drawing.Size(75, 21);
            this.bandWidthCombobox.TabIndex = 15;
            this.bandWidthCombobox.SelectedIndexChanged += new System.EventHandler(this.BandwidthCombobox_SelectedIndexChanged);
            // 
            // bandWidthLabel
            // 
            this.bandWidthLabel.AutoSize = true;
            this.bandWidthLabel.Location = new System.Drawing.Point(135, 175);
            this.bandWidthLabel.Name = "bandWidthLabel";
            this.bandWidthLabel.Size = new System.Drawing.Size(79, 13);
            this.bandWidthLabel.TabIndex = 14;
            this.bandWidthLabel.Text = "Bandwidth (kHz)";
            // 
            // applyToBackgroundLabel
            // 
            this.applyToBackgroundLabel.AutoSize = true;
            this.applyToBackgroundLabel.Location = new System.Drawing.Point(135, 176);
            this.applyToBackgroundLabel.Name = "applyToBackgroundLabel";
            this.applyToBackgroundLabel.Size = new System.Drawing.Size(71, 13);
            this.applyToBackgroundLabel.TabIndex = 0;
            this.applyToBackgroundLabel.Text = "Nick Name #";
            this.applyToBackgroundLabel.Visible = false;
            // 
            // backgroundNickNameBox
            // 
            this.backgroundNickNameBox.Location = new System.Drawing.Point(138, 192);
            this.backgroundNickNameBox.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.backgroundNickNameBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.backgroundNickNameBox.Name = "backgroundNickNameBox";
            this.backgroundNickNameBox.Size = new System.Drawing.Size(75, 20);
            this.backgroundNickNameBox.TabIndex = 11;
            this.backgroundNickNameBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.backgroundNickNameBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.backgroundNickNameBox.Visible = false;
            // 
            // applyConfigBackgroundButton
            // 
            this.applyConfigBackgroundButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.applyConfigBackgroundButton.ForeColor = System.Drawing.Color.Black;
            this.applyConfigBackgroundButton.Location = new System.Drawing.Point(30, 230);
            this.applyConfigBackgroundButton.Name = "applyConfigBackgroundButton";
            this.applyConfigBackgroundButton.Size = new System.Drawing.Size(75, 23);
            this.applyConfigBackgroundButton.TabIndex = 12;
            this.applyConfigBackgroundButton.Text = "Apply";
            this.applyConfigBackgroundButton.UseVisualStyleBackColor = true;
            this.applyConfigBackgroundButton.Click += new System.EventHandler(this.ApplyConfigBackgroundButton_Click);
            // 
            // deleteCurrentConfigButton
            // 
            this.deleteCurrentConfigButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.deleteCurrentConfigButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.deleteCurrentConfigButton.ForeColor = System.Drawing.Color.Black;
            this.deleteCurrentConfigButton.Image = ((System.Drawing.Image)(resources.GetObject("deleteCurrentConfigButton.Image")));
            this.deleteCurrentConfigButton.Location = new System.Drawing.Point(219, 29);
            this.deleteCurrentConfigButton.Name = "deleteCurrentConfigButton";
            this.deleteCurrentConfigButton.Size = new System.Drawing.Size(25, 25);
            this.deleteCurrentConfigButton.TabIndex = 3;
            this.deleteCurrentConfigButton.UseVisualStyleBackColor = true;
            this.deleteCurrentConfigButton.MouseLeave += new System.EventHandler(Button_MouseLeave);
            this.deleteCurrentConfigButton.Click += new System.EventHandler(this.DeleteCurrentConfigButton_Click);
            this.deleteCurrentConfigButton.MouseEnter += new System.EventHandler(Button_MouseEnter);
            // 
            // saveCurrentConfigButton
            // 
            this.saveCurrentConfigButton.Cursor = System.Windows.Forms.Cursors.Hand;
            this.saveCurrentConfigButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveCurrentConfigButton.ForeColor = System.Drawing.Color.Black;
            this.saveCurrentConfigButton.Image = ((System.Drawing.Image)(resources.GetObject("saveCurrentConfigButton.Image")));
            this.saveCurrentConfigButton.Location = new System.Drawing.Point(188, 29);
            this.saveCurrentConfigButton.Name = "saveCurrentConfigButton";
            this.saveCurrentConfigButton.Size = new System.Drawing.Size(25, 25);
            this.saveCurrentConfigButton.TabIndex = 2;
            this.saveCurrentConfigButton.UseVisualStyleBackColor = true;
            this.saveCurrentConfigButton.MouseLeave += new System.EventHandler(Button_MouseLeave);
            this.saveCurrentConfigButton.Click += new System.EventHandler(this.SaveCurrentConfigButton_Click);
            this.saveCurrentConfigButton.MouseEnter += new System.EventHandler(Button_MouseEnter);
            // 
            // updateConfigButton
            // 
            this.updateConfigButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.updateConfigButton.ForeColor = System.Drawing.Color.Black;
            this.updateConfigButton.Location = new System.Drawing.Point(138, 230);
            this.updateConfigButton.Name = "updateConfigButton";
            this.updateConfigButton.Size = new System.Drawing.Size(75, 23);
            this.updateConfigButton.TabIndex = 13;
            this.updateConfigButton.Text = "Update";
            this.updateConfigButton.UseVisualStyleBackColor = true;
            this.updateConfigButton.Click += new System.EventHandler(this.UpdateConfigButton_Click);
            // 
            // sweepTimeLabel
            // 
            this.sweepTimeLabel.AutoSize = true;
            this.sweepTimeLabel.Location = new System.Drawing.Point(27, 175);
            this.sweepTimeLabel.Name = "sweepTimeLabel";
            this.sweepTimeLabel.Size = new System.Drawing.Size(33, 13);
            this.sweepTimeLabel.TabIndex = 0;
            this.sweepTimeLabel.Text = "ms/";
            // 
            // dwellTimemsLabel
            // 
            this.dwellTimemsLabel.AutoSize = true;
            this.dwellTimemsLabel.Location = new System.Drawing.Point(171, 119);
            this.dwellTimemsLabel.Name = "dwellTimemsLabel";
            this.dwellTimemsLabel.Size = new System.Drawing.Size(58, 13);
            this.dwellTimemsLabel.TabIndex = 0;
            this.dwellTimemsLabel.Text = "Dwell Time";
            // 
            // stopMhzLabel
            // 
            this.stopMhzLabel.AutoSize = true;
            this.stopMhzLabel.Location = new System.Drawing.Point(90, 119);
            this.stopMhzLabel.Name = "stopMhzLabel";
            this.stopMhzLabel.Size = new System.Drawing.Size(60, 13);
            this.stopMhzLabel.TabIndex = 0;
            this.stopMhzLabel.Text = "Stop (MHz)";
            // 
            // startMhzLabel
            // 
            this.startMhzLabel.AutoSize = true;
            this.startMhzLabel.Location = new System.Drawing.Point(8, 119);
            this.startMhzLabel.Name = "startMhzLabel";
            this.startMhzLabel.Size = new System.Drawing.Size(60, 13);
            this.startMhzLabel.TabIndex = 0;
            this.startMhzLabel.Text = "Start (MHz)";
            // 
            // centerMhzLabel
            // 
            this.centerMhzLabel.AutoSize = true;
            this.centerMhzLabel.Location = new System.Drawing.Point(135, 65);
            this.centerMhzLabel.Name = "centerMhzLabel";
            this.centerMhzLabel.Size = new System.Drawing.Size(63, 13);
            this.centerMhzLabel.TabIndex = 0;
            this.centerMhzLabel.Text = "Center (Mhz)";
            // 
            // spanLabel
            // 
            this.spanLabel.AutoSize = true;
            this.spanLabel.Location = new System.Drawing.Point(27, 65);
            this.spanLabel.Name = "spanLabel";
            this.spanLabel.Size = new System.Drawing.Size(69, 13);
            this.spanLabel.TabIndex = 0;
            this.spanLabel.Text = "Span (width)";
            // 
            // configurationDropDownComboBox
            // 
            this.configurationDropDownComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.configurationDropDownComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.configurationDropDownComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.configurationDropDownComboBox.FormattingEnabled = true;
            this.configurationDropDownComboBox.Location = new System.Drawing.Point(10, 32);
            this.configurationDropDownComboBox.Name = "configurationDropDownComboBox";
            this.configurationDropDownComboBox.Size = new System.Drawing.Size(171, 21);
            this.configurationDropDownComboBox.TabIndex = 1;
            this.configurationDropDownComboBox.SelectedIndexChanged += new System.EventHandler(this.ConfigurationDropDownComboBox_SelectedIndexChanged);
            // 
            // dwellTimeBox
            // 
            this.dwellTimeBox.Location = new System.Drawing.Point(30, 191);
            this.dwellTimeBox.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.dwellTimeBox.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.dwellTimeBox.Name = "dwellTimeBox";
            this.dwellTimeBox.Size = new System.Drawing.Size(75, 20);
            this.dwellTimeBox.TabIndex = 10;
            this.dwellTimeBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.dwellTimeBox.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.dwellTimeBox.ValueChanged += new System.EventHandler(this.DwellTimeBox_ValueChanged);
            // 
            // stepSizeBox
            // 
            this.stepSizeBox.DecimalPlaces = 3;
            this.stepSizeBox.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.stepSizeBox.Location = new System.Drawing.Point(174, 135);
            this.stepSizeBox.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.stepSizeBox.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.stepSizeBox.Name = "stepSizeBox";
            this.stepSizeBox.Size = new System.Drawing.Size(70, 20);
            this.stepSizeBox.TabIndex = 9;
            this.stepSizeBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.stepSizeBox.Value = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.stepSizeBox.ValueChanged += new System.EventHandler(this.StepSizeBox_ValueChanged);
            // 
            // stopMHzBox
            // 
            this.stopMHzBox.DecimalPlaces = 1;
            this.stopMHzBox.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.stopMHzBox.Location = new System.Drawing.Point(93, 135);
            this.stopMHzBox.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.stopMHzBox.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.stopMHzBox.Name = "stopMHzBox";
            this.stopMHzBox.Size = new System.Drawing.Size(70, 20);
            this.stopMHzBox.TabIndex = 8;
            this.stopMHzBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.stopMHzBox.Value = new decimal(new int[] {
            2300,
            0,
            0,
            0});
            this.stopMHzBox.ValueChanged += new System.EventHandler(this.StopMhzBox_ValueChanged);
            // 
            // startMHzBox
            // 
            this.startMHzBox.DecimalPlaces = 1;
            this.startMHzBox.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.startMHzBox.Location = new System.Drawing.Point(11, 135);
            this.startMHzBox.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.startMHzBox.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.startMHzBox.Name = "startMHzBox";
            this.startMHzBox.Size = new System.Drawing.Size(70, 20);
            this.startMHzBox.TabIndex = 7;
            this.startMHzBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.startMHzBox.Value = new decimal(new int[] {
            2300,
            0,
            0,
            0});
            this.startMHzBox.ValueChanged += new System.EventHandler(this.StartMhzBox_ValueChanged);
            // 
            // spanMhzBox
            // 
            this.spanMhzBox.DecimalPlaces = 1;
            this.spanMhzBox.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.spanMhzBox.Location = new System.Drawing.Point(138, 81);
            this.spanMhzBox.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spanMhzBox.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.spanMhzBox.Name = "spanMhzBox";
            this.spanMhzBox.Size = new System.Drawing.Size(75, 20);
            this.spanMhzBox.TabIndex = 5;
            this.spanMhzBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.spanMhzBox.ValueChanged += new System.EventHandler(this.SpanMhzBox_ValueChanged);
            // 
            // centerMhzBox
            // 
            this.centerMhzBox.DecimalPlaces = 1;
            this.centerMhzBox.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.centerMhzBox.Location = new System.Drawing.Point(30, 81);
            this.centerMhzBox.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.centerMhzBox.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.centerMhzBox.Name = "centerMhzBox";
            this.centerMhzBox.Size = new System.Drawing.Size(75, 20);
            this.centerMhzBox.TabIndex = 4;
            this.centerMhzBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.centerMhzBox.Value = new decimal(new int[] {
            2300,
            0,
            0,
            0});
            this.centerMhzBox.ValueChanged += new System.EventHandler(this.CenterMhzBox_ValueChanged);
            // 
            // HardwareConfigurationView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.combinedGroupBox);
            this.Name = "HardwareConfigurationView";
            this.Size = new System.Drawing.Size(252, 272);
            this.combinedGroupBox.ResumeLayout(false);
            this.combinedGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.backgroundNickNameBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dwellTimeBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stepSizeBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.stopMHzBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startMHzBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spanMhzBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.centerMhzBox)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.ToolStripMenuItem deleteConfigurationToolStripMenuItem;
        private ColorGroupBox combinedGroupBox;
        private System.Windows.Forms.NumericUpDown spanMhzBox;
        private System.Windows.Forms.NumericUpDown centerMhzBox;
        private System.Windows.Forms.NumericUpDown dwellTimeBox;
        private System.Windows.Forms.NumericUpDown stepSizeBox;
        private System.Windows.Forms.NumericUpDown stopMHzBox;
        private System.Windows.Forms.NumericUpDown startMHzBox;
        private System.Windows.Forms.Button updateConfigButton;
        private System.Windows.Forms.Button applyConfigBackgroundButton;
        private System.Windows.Forms.Button deleteCurrentConfigButton;
        private System.Windows.Forms.Button saveCurrentConfigButton;
        private System.Windows.Forms.Label sweepTimeLabel;
        private System.Windows.Forms.Label dwellTimemsLabel;
        private System.Windows.Forms.Label stopMhzLabel;
        private System.Windows.Forms.Label startMhzLabel;
        private System.Windows.Forms.Label centerMhzLabel;
        private System.Windows.Forms.Label spanLabel;
        private System.Windows.Forms.ComboBox configurationDropDownComboBox;
        private System.Windows.Forms.Label applyToBackgroundLabel;
        private System.Windows.Forms.NumericUpDown backgroundNickNameBox;
        private System.Windows.Forms.ComboBox bandWidthCombobox;
        private System.Windows.Forms.Label bandWidthLabel;
    }
}
