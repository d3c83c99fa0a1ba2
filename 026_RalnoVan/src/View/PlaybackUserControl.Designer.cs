#nullable disable
using System.Drawing;
using System.Windows.Forms;

namespace RalnoVan.View
{
  partial class PlaybackUserControl
  {
    private System.ComponentModel.IContainer components = null;
    protected Button _rewindButton;
    protected ToolTip _rewindButtonToolTip;
    protected Button _pauseButton;
    protected Button _playButton;
    protected Button _fastButton;
    protected ToolTip _fastButtonToolTip;
    protected Button _resumeButton;
    protected ToolTip _resumeButtonToolTip;
    protected Button _increaseTimeButton;
    protected Button _decreaseTimeButton;
    protected Label _timeSpanLabel;
    protected Label _timeSpanLabelTime;
    protected Panel _timeSpanPanel;
    private Panel _controlPanel;

    /// <summary>
    ///   Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">
    ///   true if managed resources should be disposed; otherwise,
    ///   false.
    /// </param>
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
    ///   Required method for Designer support - do not modify
    ///   the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      _rewindButton = new Button();
      _rewindButtonToolTip = new ToolTip(components);
      _pauseButton = new Button();
      _playButton = new Button();
      _fastButton = new Button();
      _fastButtonToolTip = new ToolTip(components);
      _resumeButton = new Button();
      _resumeButtonToolTip = new ToolTip(components);
      _timeSpanPanel = new Panel();
      _decreaseTimeButton = new Button();
      _increaseTimeButton = new Button();
      _timeSpanLabelTime = new Label();
      _timeSpanLabel = new Label();
      _controlPanel = new Panel();
      _timeSpanPanel.SuspendLayout();
      _controlPanel.SuspendLayout();
      SuspendLayout();
      // 
      // _rewindButton
      // 
      _rewindButton.BackColor = Color.Transparent;
      _rewindButton.Dock = DockStyle.Right;
      _rewindButton.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
      _rewindButton.FlatAppearance.BorderSize = 0;
      _rewindButton.FlatStyle = FlatStyle.Flat;
      _rewindButton.ForeColor = Color.White;
      _rewindButton.Location = new Point(0, 0);
      _rewindButton.Name = "_rewindButton";
      _rewindButton.Size = new Size(32, 32);
      _rewindButton.TabIndex = 0;
      _rewindButtonToolTip.SetToolTip(_rewindButton, "Rewind to start of Session");
      _rewindButton.UseVisualStyleBackColor = false;
      _rewindButton.Click += _rewindButton_Click;
      // 
      // _pauseButton
      // 
      _pauseButton.BackColor = Color.Transparent;
      _pauseButton.Dock = DockStyle.Right;
      _pauseButton.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
      _pauseButton.FlatAppearance.BorderSize = 0;
      _pauseButton.FlatStyle = FlatStyle.Flat;
      _pauseButton.ForeColor = Color.White;
      _pauseButton.Location = new Point(32, 0);
      _pauseButton.Name = "_pauseButton";
      _pauseButton.Size = new Size(32, 32);
      _pauseButton.TabIndex = 1;
      _pauseButton.UseVisualStyleBackColor = false;
      _pauseButton.Click += _pauseButton_Click;
      // 
      // _playButton
      // 
      _playButton.BackColor = Color.Transparent;
      _playButton.Dock = DockStyle.Right;
      _playButton.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
      _playButton.FlatAppearance.BorderSize = 0;
      _playButton.FlatStyle = FlatStyle.Flat;
      _playButton.ForeColor = Color.White;
      _playButton.Location = new Point(64, 0);
      _playButton.Name = "_playButton";
      _playButton.Size = new Size(32, 32);
      _playButton.TabIndex = 2;
      _playButton.UseVisualStyleBackColor = false;
      _playButton.Click += _playButton_Click;
      // 
      // _fastButton
      // 
      _fastButton.BackColor = Color.Transparent;
      _fastButton.Dock = DockStyle.Right;
      _fastButton.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
      _fastButton.FlatAppearance.BorderSize = 0;
      _fastButton.FlatStyle = FlatStyle.Flat;
      _fastButton.ForeColor = Color.White;
      _fastButton.Location = new Point(96, 0);
      _fastButton.Name = "_fastButton";
      _fastButton.Size = new Size(32, 32);
      _fastButton.TabIndex = 3;
      _fastButtonToolTip.SetToolTip(_fastButton, "Fast Forward to Live Capture");
      _fastButton.UseVisualStyleBackColor = false;
      _fastButton.Click += _fastButton_Click;
      // 
      // _resumeButton
      // 
      _resumeButton.BackColor = Color.Transparent;
      _resumeButton.Dock = DockStyle.Right;
      _resumeButton.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
      _resumeButton.FlatAppearance.BorderSize = 0;
      _resumeButton.FlatStyle = FlatStyle.Flat;
      _resumeButton.ForeColor = Color.White;
      _resumeButton.Location = new Point(128, 0);
      _resumeButton.Name = "_resumeButton";
      _resumeButton.Size = new Size(32, 32);
      _resumeButton.TabIndex = 4;
      _resumeButtonToolTip.SetToolTip(_resumeButton, "Resume Playback from Paused Session");
      _resumeButton.UseVisualStyleBackColor = false;
      _resumeButton.Click += _resumeButton_Click;
      // 
      // _timeSpanPanel
      // 
      _timeSpanPanel.BackColor = Color.Transparent;
      _timeSpanPanel.Controls.Add(_decreaseTimeButton);
      _timeSpanPanel.Controls.Add(_increaseTimeButton);
      _timeSpanPanel.Controls.Add(_timeSpanLabelTime);
      _timeSpanPanel.Controls.Add(_timeSpanLabel);
      _timeSpanPanel.Dock = DockStyle.Bottom;
      _timeSpanPanel.Location = new Point(0, 88);
      _timeSpanPanel.Name = "_timeSpanPanel";
      _timeSpanPanel.Padding = new Padding(0, 0, 20, 0);
      _timeSpanPanel.Size = new Size(179, 40);
      _timeSpanPanel.TabIndex = 8;
      // 
      // _decreaseTimeButton
      // 
      _decreaseTimeButton.BackColor = Color.Transparent;
      _decreaseTimeButton.Dock = DockStyle.Left;
      _decreaseTimeButton.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
      _decreaseTimeButton.FlatAppearance.BorderSize = 0;
      _decreaseTimeButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
      _decreaseTimeButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
      _decreaseTimeButton.FlatStyle = FlatStyle.Flat;
      _decreaseTimeButton.ForeColor = Color.White;
      _decreaseTimeButton.Location = new Point(161, 0);
      _decreaseTimeButton.Margin = new Padding(0, 3, 0, 3);
      _decreaseTimeButton.Name = "_decreaseTimeButton";
      _decreaseTimeButton.Size = new Size(20, 40);
      _decreaseTimeButton.TabIndex = 9;
      _decreaseTimeButton.Text = @"◂";
      _decreaseTimeButton.UseVisualStyleBackColor = false;
      _decreaseTimeButton.Click += _decreaseTimeButton_Click;
      _decreaseTimeButton.MouseEnter += _decreaseTimeButton_MouseEnter;
      _decreaseTimeButton.MouseLeave += _decreaseTimeButton_MouseLeave;
      // 
      // _increaseTimeButton
      // 
      _increaseTimeButton.BackColor = Color.Transparent;
      _increaseTimeButton.Dock = DockStyle.Left;
      _increaseTimeButton.FlatAppearance.BorderColor = Color.FromArgb(0, 255, 255, 255);
      _increaseTimeButton.FlatAppearance.BorderSize = 0;
      _increaseTimeButton.FlatAppearance.MouseDownBackColor = Color.Transparent;
      _increaseTimeButton.FlatAppearance.MouseOverBackColor = Color.Transparent;
      _increaseTimeButton.FlatStyle = FlatStyle.Flat;
      _increaseTimeButton.ForeColor = Color.White;
      _increaseTimeButton.Location = new Point(141, 0);
      _increaseTimeButton.Margin = new Padding(0, 3, 0, 3);
      _increaseTimeButton.Name = "_increaseTimeButton";
      _increaseTimeButton.Size = new Size(20, 40);
      _increaseTimeButton.TabIndex = 10;
      _increaseTimeButton.Text = @"◂";
      _increaseTimeButton.UseVisualStyleBackColor = false;
      _increaseTimeButton.Click += _increaseTimeButton_Click;
      _increaseTimeButton.MouseEnter += _increaseTimeButton_MouseEnter;
      _increaseTimeButton.MouseLeave += _increaseTimeButton_MouseLeave;
      // 
      // _timeSpanLabelTime
      // 
      _timeSpanLabelTime.AutoSize = true;
      _timeSpanLabelTime.Dock = DockStyle.Left;
      _timeSpanLabelTime.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
      _timeSpanLabelTime.Location = new Point(75, 0);
      _timeSpanLabelTime.Margin = new Padding(3, 3, 0, 3);
      _timeSpanLabelTime.MinimumSize = new Size(0, 40);
      _timeSpanLabelTime.Name = "_timeSpanLabelTime";
      _timeSpanLabelTime.Padding = new Padding(3, 0, 0, 3);
      _timeSpanLabelTime.Size = new Size(66, 40);
      _timeSpanLabelTime.TabIndex = 12;
      _timeSpanLabelTime.Text = "99:99:99";
      _timeSpanLabelTime.TextAlign = ContentAlignment.MiddleCenter;
      // 
      // _timeSpanLabel
      // 
      _timeSpanLabel.Dock = DockStyle.Left;
      _timeSpanLabel.Font = new Font("Segoe UI", 6.25F);
      _timeSpanLabel.Location = new Point(0, 0);
      _timeSpanLabel.Name = "_timeSpanLabel";
      _timeSpanLabel.Padding = new Padding(0, 0, 0, 2);
      _timeSpanLabel.Size = new Size(75, 40);
      _timeSpanLabel.TabIndex = 11;
      _timeSpanLabel.Text = "Session Time";
      _timeSpanLabel.TextAlign = ContentAlignment.MiddleRight;
      // 
      // _controlPanel
      // 
      _controlPanel.Controls.Add(_rewindButton);
      _controlPanel.Controls.Add(_pauseButton);
      _controlPanel.Controls.Add(_playButton);
      _controlPanel.Controls.Add(_fastButton);
      _controlPanel.Controls.Add(_resumeButton);
      _controlPanel.Location = new Point(0, 32);
      _controlPanel.Name = "_controlPanel";
      _controlPanel.Size = new Size(160, 32);
      _controlPanel.TabIndex = 5;
      // 
      // PlaybackUserControl
      // 
      BackColor = Color.Black;
      Controls.Add(_controlPanel);
      Controls.Add(_timeSpanPanel);
      ForeColor = Color.White;
      Name = "PlaybackUserControl";
      Padding = new Padding(0, 0, 8, 0);
      Size = new Size(187, 128);
      SizeChanged += OnSizeChanged;
      _timeSpanPanel.ResumeLayout(false);
      _timeSpanPanel.PerformLayout();
      _controlPanel.ResumeLayout(false);
      ResumeLayout(false);
    }

    #endregion
  }
}
