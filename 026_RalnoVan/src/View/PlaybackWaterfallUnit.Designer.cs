namespace RalnoVan.View
{
    partial class PlaybackWaterfallUnit
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaybackWaterfallUnit));
            this.waterfallRewImageList = new System.Windows.Forms.ImageList(this.components);
            this.waterfallPauseImageList = new System.Windows.Forms.ImageList(this.components);
            this.waterfallPlayImageList = new System.Windows.Forms.ImageList(this.components);
            this.waterfallFastImageList = new System.Windows.Forms.ImageList(this.components);
            this.leftRightButtonsImageList = new System.Windows.Forms.ImageList(this.components);
            this.myWaterfallView = new RalnoVan.View.PlaybackWaterfallView();
            this.playbackControlPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.TimeSpanPanel.SuspendLayout();
            this.playbackControlPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rewindButton
            // 
            this.rewindButton.FlatAppearance.BorderSize = 0;
            this.rewindButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.rewindButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.rewindButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.rewindButton.ImageIndex = 1;
            this.rewindButton.ImageList = this.waterfallRewImageList;
            this.rewindButton.Location = new System.Drawing.Point(52, 0);
            this.rewindButton.Size = new System.Drawing.Size(46, 24);
            this.rewindButton.TabIndex = 68;
            // 
            // pauseButton
            // 
            this.pauseButton.FlatAppearance.BorderSize = 0;
            this.pauseButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.pauseButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.pauseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.pauseButton.ImageIndex = 1;
            this.pauseButton.ImageList = this.waterfallPauseImageList;
            this.pauseButton.Location = new System.Drawing.Point(98, 0);
            this.pauseButton.Size = new System.Drawing.Size(31, 24);
            this.pauseButton.TabIndex = 67;
            // 
            // playButton
            // 
            this.playButton.FlatAppearance.BorderSize = 0;
            this.playButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.playButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.playButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.playButton.ImageIndex = 1;
            this.playButton.ImageList = this.waterfallPlayImageList;
            this.playButton.Location = new System.Drawing.Point(129, 0);
            this.playButton.Size = new System.Drawing.Size(31, 24);
            this.playButton.TabIndex = 65;
            // 
            // fastButton
            // 
            this.fastButton.FlatAppearance.BorderSize = 0;
            this.fastButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.fastButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.fastButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.fastButton.ImageIndex = 1;
            this.fastButton.ImageList = this.waterfallFastImageList;
            this.fastButton.Location = new System.Drawing.Point(160, 0);
            this.fastButton.Size = new System.Drawing.Size(46, 24);
            this.fastButton.TabIndex = 66;
            // 
            // IncreaseTimeButton
            // 
            this.IncreaseTimeButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.IncreaseTimeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.IncreaseTimeButton.FlatAppearance.BorderSize = 0;
            this.IncreaseTimeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.IncreaseTimeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.IncreaseTimeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.IncreaseTimeButton.Image = global::RalnoVan.Properties.Resources.plus_16_on;
            this.IncreaseTimeButton.Location = new System.Drawing.Point(120, 0);
            this.IncreaseTimeButton.Margin = new System.Windows.Forms.Padding(0);
            this.IncreaseTimeButton.Size = new System.Drawing.Size(21, 12);
            this.IncreaseTimeButton.TabIndex = 1;
            // 
            // DecreaseTimeButton
            // 
            this.DecreaseTimeButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.DecreaseTimeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.DecreaseTimeButton.FlatAppearance.BorderSize = 0;
            this.DecreaseTimeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(120)))), ((int)(((byte)(120)))), ((int)(((byte)(120)))));
            this.DecreaseTimeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(60)))), ((int)(((byte)(60)))), ((int)(((byte)(60)))));
            this.DecreaseTimeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DecreaseTimeButton.Image = global::RalnoVan.Properties.Resources.minus_16_on;
            this.DecreaseTimeButton.Location = new System.Drawing.Point(120, 13);
            this.DecreaseTimeButton.Margin = new System.Windows.Forms.Padding(0);
            this.DecreaseTimeButton.Size = new System.Drawing.Size(21, 12);
            this.DecreaseTimeButton.TabIndex = 0;
            // 
            // TimeSpanLabel
            // 
            this.TimeSpanLabel.BackColor = System.Drawing.Color.Transparent;
            this.TimeSpanLabel.Font = new System.Drawing.Font("Geneva", 8.25F);
            this.TimeSpanLabel.ForeColor = System.Drawing.Color.LimeGreen;
            this.TimeSpanLabel.Size = new System.Drawing.Size(120, 25);
            this.TimeSpanLabel.TabIndex = 2;
            this.TimeSpanLabel.Text = "11 minutes";
            // 
            // autoTimeSpanCheckBox
            // 
            this.autoTimeSpanCheckBox.AutoSize = false;
            this.autoTimeSpanCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.autoTimeSpanCheckBox.Font = new System.Drawing.Font("Geneva", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.autoTimeSpanCheckBox.ForeColor = System.Drawing.Color.LimeGreen;
            this.autoTimeSpanCheckBox.Location = new System.Drawing.Point(141, 0);
            this.autoTimeSpanCheckBox.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.autoTimeSpanCheckBox.Size = new System.Drawing.Size(90, 25);
            this.autoTimeSpanCheckBox.TabIndex = 70;
            this.autoTimeSpanCheckBox.Text = "Auto";
            this.autoTimeSpanCheckBox.UseVisualStyleBackColor = false;
            // 
            // TimeSpanPanel
            // 
            this.TimeSpanPanel.AutoSize = true;
            this.TimeSpanPanel.BackColor = System.Drawing.Color.Black;
            this.TimeSpanPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TimeSpanPanel.Location = new System.Drawing.Point(0, 8);
            this.TimeSpanPanel.Size = new System.Drawing.Size(231, 25);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.Black;
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(231, 8);
            this.panel2.TabIndex = 9;
            // 
            // waterfallRewImageList
            // 
            this.waterfallRewImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("waterfallRewImageList.ImageStream")));
            this.waterfallRewImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.waterfallRewImageList.Images.SetKeyName(0, "fast_forward_reverse.png");
            this.waterfallRewImageList.Images.SetKeyName(1, "fast_forward_reverse_selected.png");
            // 
            // waterfallPauseImageList
            // 
            this.waterfallPauseImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("waterfallPauseImageList.ImageStream")));
            this.waterfallPauseImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.waterfallPauseImageList.Images.SetKeyName(0, "pause.png");
            this.waterfallPauseImageList.Images.SetKeyName(1, "pause_selected.png");
            // 
            // waterfallPlayImageList
            // 
            this.waterfallPlayImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("waterfallPlayImageList.ImageStream")));
            this.waterfallPlayImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.waterfallPlayImageList.Images.SetKeyName(0, "play.png");
            this.waterfallPlayImageList.Images.SetKeyName(1, "play_selected.png");
            // 
            // waterfallFastImageList
            // 
            this.waterfallFastImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("waterfallFastImageList.ImageStream")));
            this.waterfallFastImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.waterfallFastImageList.Images.SetKeyName(0, "fast_forward.png");
            this.waterfallFastImageList.Images.SetKeyName(1, "fast_forward_selected.png");
            // 
            // leftRightButtonsImageList
            // 
            this.leftRightButtonsImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("leftRightButtonsImageList.ImageStream")));
            this.leftRightButtonsImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.leftRightButtonsImageList.Images.SetKeyName(0, "left.png");
            this.leftRightButtonsImageList.Images.SetKeyName(1, "right.png");
            // 
            // myWaterfallView
            // 
            this.myWaterfallView.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.myWaterfallView.BackColor = System.Drawing.Color.Black;
            this.myWaterfallView.Cursor = System.Windows.Forms.Cursors.Default;
            this.myWaterfallView.DataWindowOutlineColor = System.Drawing.Color.LimeGreen;
            this.myWaterfallView.DevFinderStartFreqIndex = 0;
            this.myWaterfallView.DevFinderStopFreqIndex = 0;
            this.myWaterfallView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.myWaterfallView.DrawTimeLabel = false;
            this.myWaterfallView.Font = new System.Drawing.Font("Geneva", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.myWaterfallView.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(10)))), ((int)(((byte)(10)))));
            this.myWaterfallView.LegendImageLabel = null;
            this.myWaterfallView.LegendMaxLabel = null;
            this.myWaterfallView.LegendMinLabel = null;
            this.myWaterfallView.Location = new System.Drawing.Point(0, 60);
            this.myWaterfallView.Margin = new System.Windows.Forms.Padding(0);
            this.myWaterfallView.MyDataCeiling = 168;
            this.myWaterfallView.MyNoiseFloor = 0;
            this.myWaterfallView.MyTimeSpan = System.TimeSpan.Parse("00:11:00");
            this.myWaterfallView.Name = "myWaterfallView";
            this.myWaterfallView.WifiChannels = null;
            this.myWaterfallView.Padding = new System.Windows.Forms.Padding(5, 5, 10, 10);
            this.myWaterfallView.Size = new System.Drawing.Size(231, 449);
            this.myWaterfallView.TabIndex = 3;
            this.myWaterfallView.XAxisVisible = true;
            this.myWaterfallView.ZigbeeChannels = null;
            // 
            // playbackControlPanel
            // 
            this.playbackControlPanel.AutoSize = true;
            this.playbackControlPanel.BackColor = System.Drawing.Color.Black;
            this.playbackControlPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.playbackControlPanel.Controls.Add(this.rewindButton);
            this.playbackControlPanel.Controls.Add(this.pauseButton);
            this.playbackControlPanel.Controls.Add(this.fastButton);
            this.playbackControlPanel.Controls.Add(this.playButton);
            this.playbackControlPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.playbackControlPanel.Location = new System.Drawing.Point(0, 33);
            this.playbackControlPanel.Name = "playbackControlPanel";
            this.playbackControlPanel.Size = new System.Drawing.Size(231, 27);
            this.playbackControlPanel.TabIndex = 2;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.TimeSpanPanel);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.playbackControlPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(231, 60);
            this.panel1.TabIndex = 6;
            this.panel1.Controls.SetChildIndex(this.playbackControlPanel, 0);
            this.panel1.Controls.SetChildIndex(this.panel2, 0);
            this.panel1.Controls.SetChildIndex(this.TimeSpanPanel, 0);
            // 
            // PlaybackWaterfallUnit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(125)))), ((int)(((byte)(125)))), ((int)(((byte)(125)))));
            this.Controls.Add(this.myWaterfallView);
            this.Controls.Add(this.panel1);
            this.Name = "PlaybackWaterfallUnit";
            this.Size = new System.Drawing.Size(231, 509);
            this.TimeSpanPanel.ResumeLayout(false);
            this.playbackControlPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ImageList waterfallRewImageList;
        private System.Windows.Forms.ImageList waterfallPauseImageList;
        private System.Windows.Forms.ImageList waterfallPlayImageList;
        private System.Windows.Forms.ImageList waterfallFastImageList;
        private PlaybackWaterfallView myWaterfallView;
        private System.Windows.Forms.Panel playbackControlPanel;
        private System.Windows.Forms.ImageList leftRightButtonsImageList;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
    }
}
