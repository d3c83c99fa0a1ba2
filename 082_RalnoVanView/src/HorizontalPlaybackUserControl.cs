/*
 * Builds a horizontal playback bar with a grey gradient background, a PlayTrackBar docked along
 * the top, a time label docked at each side below it, and the play, pause, rewind and fast buttons
 * docked on the right. The constructor creates the logger, then runs InitializeComponent, then
 * enables the two time-span buttons. Callers set the label text through UpdateTimeLabels and reach
 * the track bar through ItsPlayTrackBar. The image lists belong to the components container, and
 * Dispose releases them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using RalnoVan.Diagnostics;

namespace RalnoVan.View
{
   public class HorizontalPlaybackUserControl : PlaybackUserControl
   {
      private System.Windows.Forms.ImageList spanImageList;
      private System.Windows.Forms.ImageList fastImageList;
      private System.Windows.Forms.ImageList labelImageList;
      private System.Windows.Forms.ImageList pauseImageList;
      private System.Windows.Forms.ImageList rewindImageList;
      private System.Windows.Forms.ImageList playImageList;
      private System.Windows.Forms.Label tailTimeLabel;
      private System.Windows.Forms.Label headTimeLabel;
      private System.ComponentModel.IContainer components;
      private PlayTrackBar itsPlayTrackBar;
      private RalnoVan.Diagnostics.Logger _logger;

      private RalnoVan.Diagnostics.Logger logger
      {
         get { return _logger; }
         set { _logger = value; }
      }

      public HorizontalPlaybackUserControl()
      {
         // The logger is assigned before InitializeComponent, so it already exists once layout can
         // trigger painting.
         logger = new Logger(this);

         InitializeComponent();

         // Enable replaybuttons
         IncreaseTimeButton.Enabled = DecreaseTimeButton.Enabled = true;
      }

      //
      // draw the head time and the tail time of the current track
      public void UpdateTimeLabels(String headTime, String tailTime)
      {
         // tailTime goes to the label docked left and headTime to the one docked right.
         tailTimeLabel.Text = tailTime;
         headTimeLabel.Text = headTime;
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         try
         {
            // At 90 degrees the gradient runs from light grey at the top to darker grey at the
            // bottom of the client area, and base.OnPaint draws over that fill.
            LinearGradientBrush myGradBrush =
               new LinearGradientBrush(this.ClientRectangle,
                                       Color.FromArgb(0xCC, 0xCC, 0xCC),
                                       Color.FromArgb(0x9A, 0x9A, 0x9A),
                                       90f, true);
            e.Graphics.FillRectangle(myGradBrush, this.ClientRectangle);

            base.OnPaint(e);
         }
         catch (ArgumentNullException anex)
         {
            // ArgumentNullException derives from ArgumentException, so it has to be caught first
            // to reach this handler.
            logger.Warn(anex.ToString());
            logger.Info("Fix this quit silly exception handling");
         }
         catch (ArgumentException aex)
         {
            logger.Warn(aex.ToString());
            logger.Info("Fix this quit silly exception handling");
         }
      }

      public PlayTrackBar ItsPlayTrackBar
      {
         get { return itsPlayTrackBar; }
         set { itsPlayTrackBar = value; }
      }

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

      /// <summary>
      /// Each SetChildIndex(..., 0) call at the end moves its control to the front, so
      /// headTimeLabel ends at index 0; docking depends on this order.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HorizontalPlaybackUserControl));
         this.spanImageList = new System.Windows.Forms.ImageList(this.components);
         this.fastImageList = new System.Windows.Forms.ImageList(this.components);
         this.labelImageList = new System.Windows.Forms.ImageList(this.components);
         this.pauseImageList = new System.Windows.Forms.ImageList(this.components);
         this.rewindImageList = new System.Windows.Forms.ImageList(this.components);
         this.playImageList = new System.Windows.Forms.ImageList(this.components);
         this.tailTimeLabel = new System.Windows.Forms.Label();
         this.headTimeLabel = new System.Windows.Forms.Label();
         this.itsPlayTrackBar = new PlayTrackBar();
         this.TimeSpanPanel.SuspendLayout();
         this.SuspendLayout();
         //
         // rewindButton
         //
         this.rewindButton.Dock = System.Windows.Forms.DockStyle.Right;
         this.rewindButton.FlatAppearance.BorderSize = 0;
         this.rewindButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.rewindButton.ImageIndex = 0;
         this.rewindButton.ImageList = this.rewindImageList;
         this.rewindButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.rewindButton.Location = new System.Drawing.Point(533, 0);
         this.rewindButton.Size = new System.Drawing.Size(34, 47);
         this.rewindButton.TabIndex = 60;
         //
         // pauseButton
         //
         this.pauseButton.Dock = System.Windows.Forms.DockStyle.Right;
         this.pauseButton.FlatAppearance.BorderSize = 0;
         this.pauseButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.pauseButton.ImageIndex = 0;
         this.pauseButton.ImageList = this.pauseImageList;
         this.pauseButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.pauseButton.Location = new System.Drawing.Point(567, 0);
         this.pauseButton.Size = new System.Drawing.Size(28, 47);
         this.pauseButton.TabIndex = 59;
         //
         // playButton
         //
         this.playButton.Dock = System.Windows.Forms.DockStyle.Right;
         this.playButton.FlatAppearance.BorderSize = 0;
         this.playButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.playButton.ImageIndex = 1;
         this.playButton.ImageList = this.playImageList;
         this.playButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.playButton.Location = new System.Drawing.Point(595, 0);
         this.playButton.Size = new System.Drawing.Size(28, 47);
         this.playButton.TabIndex = 58;
         //
         // fastButton
         //
         this.fastButton.Dock = System.Windows.Forms.DockStyle.Right;
         this.fastButton.FlatAppearance.BorderSize = 0;
         this.fastButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.fastButton.ImageIndex = 1;
         this.fastButton.ImageList = this.fastImageList;
         this.fastButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.fastButton.Location = new System.Drawing.Point(623, 0);
         this.fastButton.Size = new System.Drawing.Size(41, 47);
         this.fastButton.TabIndex = 57;
         //
         // IncreaseTimeButton
         //
         this.IncreaseTimeButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.IncreaseTimeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
         this.IncreaseTimeButton.Dock = System.Windows.Forms.DockStyle.None;
         this.IncreaseTimeButton.FlatAppearance.BorderSize = 0;
         this.IncreaseTimeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(120, 120, 120);
         this.IncreaseTimeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(60, 60, 60);
         this.IncreaseTimeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.IncreaseTimeButton.Image = ((System.Drawing.Image)(resources.GetObject("IncreaseTimeButton.Image")));
         this.IncreaseTimeButton.Location = new System.Drawing.Point(120, 0);
         this.IncreaseTimeButton.Margin = new System.Windows.Forms.Padding(0);
         this.IncreaseTimeButton.Size = new System.Drawing.Size(20, 12);
         this.IncreaseTimeButton.TabIndex = 1;
         //
         // DecreaseTimeButton
         //
         this.DecreaseTimeButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
         this.DecreaseTimeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
         this.DecreaseTimeButton.Dock = System.Windows.Forms.DockStyle.None;
         this.DecreaseTimeButton.FlatAppearance.BorderSize = 0;
         this.DecreaseTimeButton.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(120, 120, 120);
         this.DecreaseTimeButton.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(60, 60, 60);
         this.DecreaseTimeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
         this.DecreaseTimeButton.Image = ((System.Drawing.Image)(resources.GetObject("DecreaseTimeButton.Image")));
         this.DecreaseTimeButton.Location = new System.Drawing.Point(120, 12);
         this.DecreaseTimeButton.Margin = new System.Windows.Forms.Padding(0);
         this.DecreaseTimeButton.Size = new System.Drawing.Size(20, 12);
         this.DecreaseTimeButton.TabIndex = 0;
         //
         // TimeSpanLabel
         //
         this.TimeSpanLabel.BackColor = System.Drawing.Color.Transparent;
         this.TimeSpanLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.TimeSpanLabel.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
         this.TimeSpanLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
         this.TimeSpanLabel.Size = new System.Drawing.Size(120, 24);
         this.TimeSpanLabel.TabIndex = 2;
         this.TimeSpanLabel.Text = "Time Span";
         //
         // TimeSpanPanel
         //
         this.TimeSpanPanel.Anchor = System.Windows.Forms.AnchorStyles.Top;
         this.TimeSpanPanel.AutoSize = true;
         this.TimeSpanPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
         this.TimeSpanPanel.Location = new System.Drawing.Point(174, 20);
         this.TimeSpanPanel.Size = new System.Drawing.Size(220, 24);
         this.TimeSpanPanel.TabIndex = 63;
         //
         // spanImageList
         //
         this.spanImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("spanImageList.ImageStream")));
         this.spanImageList.TransparentColor = System.Drawing.Color.Transparent;
         this.spanImageList.Images.SetKeyName(0, "span_off.png");
         this.spanImageList.Images.SetKeyName(1, "span_on.png");
         //
         // fastImageList
         //
         this.fastImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("fastImageList.ImageStream")));
         this.fastImageList.TransparentColor = System.Drawing.Color.Transparent;
         this.fastImageList.Images.SetKeyName(0, "fast_off.png");
         this.fastImageList.Images.SetKeyName(1, "fast_on.png");
         //
         // labelImageList
         //
         this.labelImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("labelImageList.ImageStream")));
         this.labelImageList.TransparentColor = System.Drawing.Color.Transparent;
         this.labelImageList.Images.SetKeyName(0, "label.png");
         //
         // pauseImageList
         //
         this.pauseImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("pauseImageList.ImageStream")));
         this.pauseImageList.TransparentColor = System.Drawing.Color.Transparent;
         this.pauseImageList.Images.SetKeyName(0, "pause_off.png");
         this.pauseImageList.Images.SetKeyName(1, "pause_on.png");
         //
         // rewindImageList
         //
         this.rewindImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("rewindImageList.ImageStream")));
         this.rewindImageList.TransparentColor = System.Drawing.Color.Transparent;
         this.rewindImageList.Images.SetKeyName(0, "rewind_off.png");
         this.rewindImageList.Images.SetKeyName(1, "rewind_on.png");
         //
         // playImageList
         //
         this.playImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("playImageList.ImageStream")));
         this.playImageList.TransparentColor = System.Drawing.Color.Transparent;
         this.playImageList.Images.SetKeyName(0, "play_off.png");
         this.playImageList.Images.SetKeyName(1, "play_on.png");
         //
         // tailTimeLabel
         //
         this.tailTimeLabel.BackColor = System.Drawing.Color.Transparent;
         this.tailTimeLabel.Dock = System.Windows.Forms.DockStyle.Left;
         this.tailTimeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.tailTimeLabel.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
         this.tailTimeLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
         this.tailTimeLabel.ImageKey = "label.png";
         this.tailTimeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.tailTimeLabel.Location = new System.Drawing.Point(0, 22);
         this.tailTimeLabel.Margin = new System.Windows.Forms.Padding(0);
         this.tailTimeLabel.Name = "tailTimeLabel";
         this.tailTimeLabel.Size = new System.Drawing.Size(126, 25);
         this.tailTimeLabel.TabIndex = 61;
         this.tailTimeLabel.Text = "00:00:00";
         //
         // headTimeLabel
         //
         this.headTimeLabel.BackColor = System.Drawing.Color.Transparent;
         this.headTimeLabel.Dock = System.Windows.Forms.DockStyle.Right;
         this.headTimeLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
         this.headTimeLabel.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
         this.headTimeLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.headTimeLabel.Location = new System.Drawing.Point(413, 22);
         this.headTimeLabel.Margin = new System.Windows.Forms.Padding(0);
         this.headTimeLabel.Name = "headTimeLabel";
         this.headTimeLabel.Size = new System.Drawing.Size(120, 25);
         this.headTimeLabel.TabIndex = 62;
         this.headTimeLabel.Text = "00:00:00";
         this.headTimeLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
         //
         // itsPlayTrackBar
         //
         this.itsPlayTrackBar.AutoSize = true;
         this.itsPlayTrackBar.BackColor = System.Drawing.Color.Transparent;
         this.itsPlayTrackBar.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
         this.itsPlayTrackBar.Dock = System.Windows.Forms.DockStyle.Top;
         this.itsPlayTrackBar.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.itsPlayTrackBar.ForeColor = System.Drawing.Color.FromArgb(123, 125, 123);
         this.itsPlayTrackBar.HighlightAccentColor = System.Drawing.Color.Pink;
         this.itsPlayTrackBar.HighlightColor = System.Drawing.Color.FromArgb(255, 100, 0);
         this.itsPlayTrackBar.ItsHeadPosition = 0F;
         this.itsPlayTrackBar.ItsMouseDownX = 0F;
         this.itsPlayTrackBar.ItsTailPosition = 0F;
         this.itsPlayTrackBar.Location = new System.Drawing.Point(0, 0);
         this.itsPlayTrackBar.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
         this.itsPlayTrackBar.Name = "itsPlayTrackBar";
         this.itsPlayTrackBar.Padding = new System.Windows.Forms.Padding(8, 4, 8, 4);
         this.itsPlayTrackBar.Size = new System.Drawing.Size(533, 22);
         this.itsPlayTrackBar.SpanHighlightColor = System.Drawing.Color.Red;
         this.itsPlayTrackBar.TabIndex = 44;
         this.itsPlayTrackBar.ItsTrackerColor = System.Drawing.Color.Lime;
         this.itsPlayTrackBar.TrackerSize = new System.Drawing.Size(8, 14);
         this.itsPlayTrackBar.TrackLineAccentColor = System.Drawing.Color.WhiteSmoke;
         this.itsPlayTrackBar.TrackLineColor = System.Drawing.SystemColors.ControlDarkDark;
         this.itsPlayTrackBar.TrackLineHeight = 8;
         this.itsPlayTrackBar.TrackLineThickness = 4;
         //
         // HorizontalPlaybackUserControl
         //
         this.BackColor = System.Drawing.SystemColors.Control;
         this.Controls.Add(this.headTimeLabel);
         this.Controls.Add(this.tailTimeLabel);
         this.Controls.Add(this.itsPlayTrackBar);
         this.Name = "HorizontalPlaybackUserControl";
         this.Size = new System.Drawing.Size(664, 47);
         this.Controls.SetChildIndex(this.fastButton, 0);
         this.Controls.SetChildIndex(this.playButton, 0);
         this.Controls.SetChildIndex(this.pauseButton, 0);
         this.Controls.SetChildIndex(this.rewindButton, 0);
         this.Controls.SetChildIndex(this.itsPlayTrackBar, 0);
         this.Controls.SetChildIndex(this.tailTimeLabel, 0);
         this.Controls.SetChildIndex(this.TimeSpanPanel, 0);
         this.Controls.SetChildIndex(this.headTimeLabel, 0);
         this.TimeSpanPanel.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();
      }
   }
}
