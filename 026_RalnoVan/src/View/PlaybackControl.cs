/*
 * Provides the playback bar: rewind, pause, play and fast-forward buttons, plus a time-span panel
 * with step buttons and an auto checkbox. Button clicks call the DataPlayer singleton. Player
 * state changes come back through DataPlayer_CommandChangedEvent and switch each button's
 * ImageIndex between stopped and running. The step buttons pick the next larger or smaller preset
 * span from DataWindow's current span, send it to DataPlayer and show it in the label. A repeating
 * timer limits step clicks to one per interval by re-arming the canClick flag.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Timers;
using System.Windows.Forms;
using RalnoVan.Properties;
using RalnoVan.Controller;
using RalnoVan.Model;
using RalnoVan.WiSpy;
using Timer = System.Timers.Timer;
using RalnoVan.Model.TimeWindow;


namespace RalnoVan.View
{
    using Settings = RalnoVan.Properties.Settings;
	public class PlaybackControl : UserControl
	{
		public delegate void PlayStateChangedHandler(object sender, PlayerState e);

		private IContainer components;
        protected Button rewindButton;
        protected Button pauseButton;
        protected Button playButton;
        protected Button fastButton;
        protected Button IncreaseTimeButton;
        protected Button DecreaseTimeButton;
        protected Label TimeSpanLabel;
        protected CheckBox autoTimeSpanCheckBox;
        protected Panel TimeSpanPanel;
		/// <summary>
		/// Starts false and is set true only by the timer, so step clicks are ignored until the
		/// first Elapsed tick.
		/// </summary>
		private bool canClick;
        private Timer _clickTimer;

        public PlaybackControl()
        {
            InitializeComponent();

            // The timer runs from construction and, by default, fires repeatedly, setting canClick
            // back to true each interval (1000 ms unless ClickTimerInterval is changed).
            _clickTimer = new Timer();
            _clickTimer.Enabled = true;
            _clickTimer.Elapsed += new ElapsedEventHandler(enableClick);
            ClickTimerInterval = 1000;
        }
		#region Component Designer generated code
        private void InitializeComponent()
        {
            this.rewindButton = new System.Windows.Forms.Button();
            this.pauseButton = new System.Windows.Forms.Button();
            this.playButton = new System.Windows.Forms.Button();
            this.fastButton = new System.Windows.Forms.Button();
            this.TimeSpanPanel = new System.Windows.Forms.Panel();
            this.IncreaseTimeButton = new System.Windows.Forms.Button();
            this.DecreaseTimeButton = new System.Windows.Forms.Button();
            this.TimeSpanLabel = new System.Windows.Forms.Label();
            this.autoTimeSpanCheckBox = new System.Windows.Forms.CheckBox();
            this.TimeSpanPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // rewindButton
            // 
            this.rewindButton.BackColor = System.Drawing.Color.Transparent;
            this.rewindButton.Location = new System.Drawing.Point(251, 3);
            this.rewindButton.Name = "rewindButton";
            this.rewindButton.Size = new System.Drawing.Size(75, 23);
            this.rewindButton.TabIndex = 0;
            this.rewindButton.UseVisualStyleBackColor = false;
            this.rewindButton.Click += new System.EventHandler(this.OnRewindButtonClick);
            // 
            // pauseButton
            // 
            this.pauseButton.BackColor = System.Drawing.Color.Transparent;
            this.pauseButton.Location = new System.Drawing.Point(251, 33);
            this.pauseButton.Name = "pauseButton";
            this.pauseButton.Size = new System.Drawing.Size(75, 23);
            this.pauseButton.TabIndex = 1;
            this.pauseButton.UseVisualStyleBackColor = false;
            this.pauseButton.Click += new System.EventHandler(this.OnPauseButtonLabelClick);
            // 
            // playButton
            // 
            this.playButton.BackColor = System.Drawing.Color.Transparent;
            this.playButton.Location = new System.Drawing.Point(251, 63);
            this.playButton.Name = "playButton";
            this.playButton.Size = new System.Drawing.Size(75, 23);
            this.playButton.TabIndex = 2;
            this.playButton.UseVisualStyleBackColor = false;
            this.playButton.Click += new System.EventHandler(this.OnPlayButtonClick);
            // 
            // fastButton
            // 
            this.fastButton.BackColor = System.Drawing.Color.Transparent;
            this.fastButton.Location = new System.Drawing.Point(251, 93);
            this.fastButton.Name = "fastButton";
            this.fastButton.Size = new System.Drawing.Size(75, 23);
            this.fastButton.TabIndex = 3;
            this.fastButton.UseVisualStyleBackColor = false;
            this.fastButton.Click += new System.EventHandler(this.OnFastButtonClick);
            // 
            // TimeSpanPanel
            // 
            this.TimeSpanPanel.BackColor = System.Drawing.Color.Transparent;
            this.TimeSpanPanel.Controls.Add(this.IncreaseTimeButton);
            this.TimeSpanPanel.Controls.Add(this.DecreaseTimeButton);
            this.TimeSpanPanel.Controls.Add(this.TimeSpanLabel);
            this.TimeSpanPanel.Controls.Add(this.autoTimeSpanCheckBox);
            this.TimeSpanPanel.Location = new System.Drawing.Point(20, 33);
            this.TimeSpanPanel.Name = "TimeSpanPanel";
            this.TimeSpanPanel.Size = new System.Drawing.Size(186, 45);
            this.TimeSpanPanel.TabIndex = 8;
            // 
            // IncreaseTimeButton
            // 
            this.IncreaseTimeButton.BackColor = System.Drawing.Color.Transparent;
            this.IncreaseTimeButton.Dock = System.Windows.Forms.DockStyle.Top;
            this.IncreaseTimeButton.Location = new System.Drawing.Point(110, 0);
            this.IncreaseTimeButton.Name = "IncreaseTimeButton";
            this.IncreaseTimeButton.Size = new System.Drawing.Size(24, 23);
            this.IncreaseTimeButton.TabIndex = 10;
            this.IncreaseTimeButton.UseVisualStyleBackColor = false;
            this.IncreaseTimeButton.Click += new System.EventHandler(this.OnIncreaseTimeButtonClick);
            // 
            // DecreaseTimeButton
            // 
            this.DecreaseTimeButton.BackColor = System.Drawing.Color.Transparent;
            this.DecreaseTimeButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.DecreaseTimeButton.Location = new System.Drawing.Point(110, 22);
            this.DecreaseTimeButton.Name = "DecreaseTimeButton";
            this.DecreaseTimeButton.Size = new System.Drawing.Size(24, 23);
            this.DecreaseTimeButton.TabIndex = 9;
            this.DecreaseTimeButton.UseVisualStyleBackColor = false;
            this.DecreaseTimeButton.Click += new System.EventHandler(this.OnDecreaseTimeButtonClick);
            // 
            // TimeSpanLabel
            // 
            this.TimeSpanLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.TimeSpanLabel.Location = new System.Drawing.Point(0, 0);
            this.TimeSpanLabel.Name = "TimeSpanLabel";
            this.TimeSpanLabel.Size = new System.Drawing.Size(110, 45);
            this.TimeSpanLabel.TabIndex = 8;
            this.TimeSpanLabel.Text = "TimeSpanLabel";
            this.TimeSpanLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // autoTimeSpanCheckBox
            // 
            this.autoTimeSpanCheckBox.AutoSize = true;
            this.autoTimeSpanCheckBox.Dock = System.Windows.Forms.DockStyle.Right;
            this.autoTimeSpanCheckBox.Location = new System.Drawing.Point(134, 0);
            this.autoTimeSpanCheckBox.Name = "autoTimeSpanCheckBox";
            this.autoTimeSpanCheckBox.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.autoTimeSpanCheckBox.Size = new System.Drawing.Size(52, 45);
            this.autoTimeSpanCheckBox.TabIndex = 11;
            this.autoTimeSpanCheckBox.Text = " Auto";
            this.autoTimeSpanCheckBox.UseVisualStyleBackColor = true;
            this.autoTimeSpanCheckBox.CheckedChanged += new System.EventHandler(this.OnAutoTimeSpanCheckBoxCheckedChanged);
            // 
            // PlaybackControl
            // 
            this.Controls.Add(this.TimeSpanPanel);
            this.Controls.Add(this.fastButton);
            this.Controls.Add(this.playButton);
            this.Controls.Add(this.pauseButton);
            this.Controls.Add(this.rewindButton);
            this.Name = "PlaybackControl";
            this.Size = new System.Drawing.Size(343, 126);
            this.TimeSpanPanel.ResumeLayout(false);
            this.TimeSpanPanel.PerformLayout();
            this.ResumeLayout(false);

        }
		/// <summary>
		/// Raised on a thread-pool thread by System.Timers.Timer; it only sets the flag read by the
		/// click handlers.
		/// </summary>
		private void enableClick(Object source, ElapsedEventArgs e)
		{
			canClick = true;
		}
		#endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


		#region Button Click Events
        /// <summary>
        /// ImageIndex values shared by all four buttons: 1 marks the active player mode and 0 marks
        /// every other button.
        /// </summary>
        private const int PlayerRunning = 1;
        private const int PlayerStopped = 0;

        public int ClickTimerInterval
        {
            get { return (int) _clickTimer.Interval; }
            set { _clickTimer.Interval = value; }
        }

        /// <summary>
        /// Unhooks and disposes the click timer. This hides rather than overrides Dispose, so only
        /// calls through a PlaybackControl reference reach it.
        /// </summary>
        public new void Dispose()
        {
            Timer clickTimer_ = _clickTimer;
            if(clickTimer_ != null)
            {
                _clickTimer.Elapsed -= enableClick;
                _clickTimer.Dispose();
            }
            base.Dispose();
        }

        /// <summary>
        /// Marks exactly one button as running for each known player state. Other states leave the
        /// images unchanged.
        /// </summary>
        public void DataPlayer_CommandChangedEvent(object sender, CommandChangedEventArgs e)
        {
            switch (e.MyPlayerState)
            {
                case PlayerState.FastForward:
                    SetButtonState_FastForward();
                    break;
                case PlayerState.Paused:
                    SetButtonState_Pause();
                    break;
                case PlayerState.Playing:
                    SetButtonState_Play();
                    break;
                case PlayerState.Rewind:
                    SetButtonState_Rewind();
                    break;
                default:
                    break;
            }
        }

	    /// <summary>
	    /// Steps up to the smallest preset strictly above the current span. For example, 5 min
	    /// becomes 10 min and 30 s becomes 1 min. From 60 min upward the span is kept at its
	    /// current whole minutes, so 90.5 min becomes 90 min.
	    /// </summary>
	    public void IncreaseTimeSpan()
		{
            var ts = TimeSpan.MinValue;
            var timeSpan = DataWindow.Instance.MyTimeSpan.TotalMinutes;
            if (timeSpan < .5) ts = TimeSpan.FromSeconds(30);
            else if (timeSpan < 1) ts = TimeSpan.FromMinutes(1);
            else if (timeSpan < 2) ts = TimeSpan.FromMinutes(2);
            else if (timeSpan < 5) ts = TimeSpan.FromMinutes(5);
            else if (timeSpan < 10) ts = TimeSpan.FromMinutes(10);
            else if (timeSpan < 20) ts = TimeSpan.FromMinutes(20);
            else if (timeSpan < 30) ts = TimeSpan.FromMinutes(30);
            else if (timeSpan < 45) ts = TimeSpan.FromMinutes(45);
            else if (timeSpan < 60) ts = TimeSpan.FromMinutes(60);
            else if (timeSpan >= 60) ts = new TimeSpan(0, (Int32)timeSpan, 0);

			DataPlayer.Instance.SetTimeSpan(ts);
			TimeSpanLabel.Text = ApplicationUtilities.FormattedTimeSpanString(ts);

		}

        /// <summary>
        /// Steps down to the largest preset strictly below the current span. For example, 10 min
        /// becomes 5 min, 7 min becomes 5 min, 90 min becomes 60 min, and anything at or below 1
        /// min becomes 30 s.
        /// </summary>
        protected void DecreaseTimeSpan()
		{
            TimeSpan ts;
            var timeSpan = DataWindow.Instance.MyTimeSpan.TotalMinutes;
            
            //Round down to nearest available time span
            if (timeSpan > 60) ts = TimeSpan.FromMinutes(60);
            else if (timeSpan > 45) ts = TimeSpan.FromMinutes(45);
            else if (timeSpan > 30) ts = TimeSpan.FromMinutes(30);
            else if (timeSpan > 20) ts = TimeSpan.FromMinutes(20);
            else if (timeSpan > 10) ts = TimeSpan.FromMinutes(10);
            else if (timeSpan > 5) ts = TimeSpan.FromMinutes(5);
            else if (timeSpan > 2) ts = TimeSpan.FromMinutes(2);
            else if (timeSpan > 1) ts = TimeSpan.FromMinutes(1);
            else ts = TimeSpan.FromSeconds(30);

			// The label shows the requested span, not a value read back from DataWindow.
			DataPlayer.Instance.SetTimeSpan(ts);
			TimeSpanLabel.Text = ApplicationUtilities.FormattedTimeSpanString(ts);

		}

        protected virtual void OnAutoTimeSpanCheckBoxCheckedChanged(object sender, EventArgs e)
        {
            // Auto mode and the button states follow the checkbox. The step buttons stay
            // disabled while auto mode is on.
            DataWindow.Instance.AutoMode = autoTimeSpanCheckBox.Checked;
            IncreaseTimeButton.Enabled = !autoTimeSpanCheckBox.Checked;
            DecreaseTimeButton.Enabled = !autoTimeSpanCheckBox.Checked;
        }

	    protected virtual void OnDecreaseTimeButtonClick(object sender, EventArgs e)
	    {
            // A click is accepted only when the timer has re-armed the flag, and accepting it
            // drops the flag again. Rapid repeat clicks within one interval are therefore dropped.
            if (canClick)
            {
                _clickTimer.Start();
                canClick = false;
                DecreaseTimeSpan();
            }
            
	    }

	    protected virtual void OnFastButtonClick(object sender, EventArgs e)
	    {
		    DataPlayer.Instance.FastForward();
	    }

	    protected virtual void OnIncreaseTimeButtonClick(object sender, EventArgs e)
	    {
            if (canClick)
            {
                _clickTimer.Start();
                canClick = false;
                IncreaseTimeSpan();
            }
	    }

	    protected virtual void OnPauseButtonLabelClick(object sender, EventArgs e)
	    {
		    DataPlayer.Instance.Pause();
	    }

	    protected virtual void OnPlayButtonClick(object sender, EventArgs e)
	    {
		    DataPlayer.Instance.Play();
	    }

	    protected virtual void OnRewindButtonClick(object sender, EventArgs e)
	    {
		    DataPlayer.Instance.Rewind();
	    }
		#endregion

        #region UI States

        /// <summary>
        /// All four button states follow one pattern: the button for the current mode gets
        /// PlayerRunning and the other three get PlayerStopped.
        /// </summary>
        protected virtual void SetButtonState_FastForward()
        {
            playButton.ImageIndex = PlayerStopped;
            pauseButton.ImageIndex = PlayerStopped;
            rewindButton.ImageIndex = PlayerStopped;
            fastButton.ImageIndex = PlayerRunning;
        }

        protected virtual void SetButtonState_Pause()
        {
            playButton.ImageIndex = PlayerStopped;
            pauseButton.ImageIndex = PlayerRunning;
            rewindButton.ImageIndex = PlayerStopped;
            fastButton.ImageIndex = PlayerStopped;
        }

        protected virtual void SetButtonState_Play()
        {
            playButton.ImageIndex = PlayerRunning;
            pauseButton.ImageIndex = PlayerStopped;
            rewindButton.ImageIndex = PlayerStopped;
            fastButton.ImageIndex = PlayerStopped;
        }
        protected virtual void SetButtonState_Rewind()
        {
            playButton.ImageIndex = PlayerStopped;
            pauseButton.ImageIndex = PlayerStopped;
            rewindButton.ImageIndex = PlayerRunning;
            fastButton.ImageIndex = PlayerStopped;
        }
	    #endregion
	}
}
