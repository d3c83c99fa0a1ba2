/*
 * Hosts a row of playback buttons and a session-time readout. Clicks are turned into events on the
 * injected event aggregator, and the chosen state is shown by swapping button images. The five
 * playback buttons publish a PlayerStateChangedEvent but do not highlight themselves;
 * SetPlayerState, called from outside, highlights one button and records the state so that
 * ResetColorScheme can reapply it later. Colors and images come from a StyleProvider resolved from
 * the container. The time arrives through SetTimespan or TimeSpanAlteredEvent, and a repeating
 * timer throttles the plus and minus buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using Ninject;

namespace RalnoVan.View
{
  public partial class PlaybackUserControl : UserControl
  {

    /// <summary>
    /// Receives every span shown through SetTimespan; spans from TimeSpanAlteredEvent update only
    /// the label and are not passed here.
    /// </summary>
    private readonly TimeSpanSynchronizer _synchronizer;
    /// <summary>
    /// Stays false until the timer's first Elapsed. Each accepted plus or minus click clears it, so
    /// at most one such click gets through per tick.
    /// </summary>
    private bool _clickTimerIsAvailable;
    /// <summary>
    /// Auto-resets from construction onward. With no SynchronizingObject set, its Elapsed handler
    /// runs on a pool thread rather than the UI thread.
    /// </summary>
    private readonly System.Timers.Timer _clickTimer;
    /// <summary>
    /// Holds the last state passed to SetPlayerState; UpdateImageForSelectedState reads it to
    /// rebuild the highlight. Before the first call it holds the enum's default value.
    /// </summary>
    private PlayerState _playerState;
    private readonly IEventAggregator _eventAggregator;
    private StyleProvider _provider;

    /// <summary>
    /// Measured in milliseconds and truncated to int on read. The setter needs _clickTimer to
    /// exist, and System.Timers.Timer rejects values of zero or below.
    /// </summary>
    public int ClickTimerInterval
    {
      get
      {
        return (int)_clickTimer.Interval;
      }
      set
      {
        _clickTimer.Interval = value;
      }
    }

    public PlaybackUserControl(IEventAggregator eventAggregator, TimeSpanSynchronizer timeSpanSynchronizer)
    {
      _eventAggregator = eventAggregator;
      _synchronizer = timeSpanSynchronizer;

      // Must run first, because ChangeDisplayColorScheme and UpdateImageForSelectedState write to
      // the controls it creates.
      InitializeComponent();
      _provider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();
      ChangeDisplayColorScheme();
      UpdateImageForSelectedState();

      // Enabled at once, so plus and minus clicks stay ignored until the first tick, 1000 ms with
      // the interval set below.
      _clickTimer = new System.Timers.Timer
      {
        Enabled = true
      };
      _clickTimer.Elapsed += OnClickTimerTimeElapsed;
      ClickTimerInterval = 1000;

      // The handler runs on the UI thread, so _OnTimeSpanAltered can write the label directly.
      _eventAggregator.GetEvent<TimeSpanAlteredEvent>().SubscribeOnUIThread(_OnTimeSpanAltered);
    }

    public void Dispose()
    {
      if (_clickTimer != null)
      {
        _clickTimer.Elapsed -= OnClickTimerTimeElapsed;
        _clickTimer.Dispose();
      }

      base.Dispose();
    }

    /// <summary>
    /// Reapplies the provider's current colors and images, restoring the highlight for the stored
    /// _playerState.
    /// </summary>
    public void ResetColorScheme()
    {
      ChangeDisplayColorScheme();
      UpdateImageForSelectedState();
    }

    private void ChangeDisplayColorScheme()
    {
      AbstractColorScheme scheme = _provider.ItsDisplayColorScheme;

      BackColor = scheme.ItsBackColor;
      _timeSpanLabel.ForeColor = scheme.ItsForeColor;
      _timeSpanLabelTime.ForeColor = scheme.ItsForeColor;

      _rewindButton.FlatAppearance.MouseOverBackColor = scheme.ItsMouseHoverBackColor;
      _rewindButton.FlatAppearance.MouseDownBackColor = scheme.ItsSelectedItemBackColor;

      _pauseButton.FlatAppearance.MouseOverBackColor = scheme.ItsMouseHoverBackColor;
      _pauseButton.FlatAppearance.MouseDownBackColor = scheme.ItsSelectedItemBackColor;

      _playButton.FlatAppearance.MouseOverBackColor = scheme.ItsMouseHoverBackColor;
      _playButton.FlatAppearance.MouseDownBackColor = scheme.ItsSelectedItemBackColor;

      _fastButton.FlatAppearance.MouseOverBackColor = scheme.ItsMouseHoverBackColor;
      _fastButton.FlatAppearance.MouseDownBackColor = scheme.ItsSelectedItemBackColor;

      _resumeButton.FlatAppearance.MouseOverBackColor = scheme.ItsMouseHoverBackColor;
      _resumeButton.FlatAppearance.MouseDownBackColor = scheme.ItsSelectedItemBackColor;

      // The plus and minus buttons get only a hover color; their pressed color stays transparent
      // as set by the designer. Both are re-enabled on every call.
      _increaseTimeButton.FlatAppearance.MouseOverBackColor = scheme.ItsMouseHoverBackColor;
      _increaseTimeButton.Enabled = true;

      _decreaseTimeButton.FlatAppearance.MouseOverBackColor = scheme.ItsMouseHoverBackColor;
      _decreaseTimeButton.Enabled = true;
    }

    private void UpdateImageForSelectedState()
    {
      IImageScheme tempImageScheme = _provider.ItsDispalyImageScheme;

      // Sets every playback button to neutral first, so at most one button ends up highlighted.
      ResetPlaybackButtonImages();

      // PlayToCurrent shares the play image. A state not listed here leaves all five buttons
      // neutral.
      switch (_playerState)
      {
        case PlayerState.Rewind:
          _rewindButton.Image = tempImageScheme.ItsRewindAcitveImage;
          break;

        case PlayerState.Paused:
          _pauseButton.Image = tempImageScheme.ItsPauseActiveImage;
          break;

        case PlayerState.Play:
        case PlayerState.PlayToCurrent:
          _playButton.Image = tempImageScheme.ItsPlayActiveImage;
          break;

        case PlayerState.FastForward:
          _fastButton.Image = tempImageScheme.ItsFastForwardActiveImage;
          break;

        case PlayerState.Resume:
          _resumeButton.Image = tempImageScheme.ItsResumePlaybackActiveImage;
          break;

        default:
          break;
      }

      _increaseTimeButton.Image = tempImageScheme.ItsPlusImage;
      _decreaseTimeButton.Image = tempImageScheme.ItsMinusImage;
    }

    /// <summary>
    /// Centres the control panel horizontally and puts the time panel below it, with their right
    /// edges aligned. Example at 187x128 with right padding 8: left is 0, right is 179 and x is 89.
    /// The time panel goes to (89 + 80 - 179, 128 - 40), which is (-10, 88), and the control panel
    /// goes to (9, 56).
    /// </summary>
    private void OnSizeChanged(object sender, EventArgs e)
    {
      Rectangle bounds = ClientRectangle;

      var left = bounds.Left + Padding.Left;
      var right = bounds.Right - Padding.Right;

      var x = left + (right - left) / 2;
      _timeSpanPanel.Location = new Point(x + _controlPanel.Width / 2 - _timeSpanPanel.Width,
        bounds.Bottom - Padding.Bottom - _timeSpanPanel.Height);
      _controlPanel.Location = new Point(x - _controlPanel.Width / 2,
        _timeSpanPanel.Top - _controlPanel.Height);
    }

    /// <summary>
    /// These parameterless overloads only swap images. The (sender, e) overloads further down are
    /// the designer's Click handlers, and they publish events instead.
    /// </summary>
    private void _fastButton_Click()
    {
      ResetPlaybackButtonImages();
      _fastButton.Image = _provider.ItsDispalyImageScheme.ItsFastForwardActiveImage;
    }

    private void _pauseButton_Click()
    {
      ResetPlaybackButtonImages();
      _pauseButton.Image = _provider.ItsDispalyImageScheme.ItsPauseActiveImage;
    }

    private void _playButton_Click()
    {
      ResetPlaybackButtonImages();
      _playButton.Image = _provider.ItsDispalyImageScheme.ItsPlayActiveImage;
    }

    private void _resumeButton_Click()
    {
      ResetPlaybackButtonImages();
      _resumeButton.Image = _provider.ItsDispalyImageScheme.ItsResumePlaybackActiveImage;
    }

    private void _rewindButton_Click()
    {
      ResetPlaybackButtonImages();
      _rewindButton.Image = _provider.ItsDispalyImageScheme.ItsRewindAcitveImage;
    }

    private void ResetPlaybackButtonImages()
    {
      IImageScheme tempImageScheme = _provider.ItsDispalyImageScheme;

      _playButton.Image = tempImageScheme.ItsPlayNeutralImage;
      _pauseButton.Image = tempImageScheme.ItsPauseNeutralImage;
      _rewindButton.Image = tempImageScheme.ItsRewindNeutralImage;
      _fastButton.Image = tempImageScheme.ItsFastForwardNeutralImage;
      // Resume is the only button with a disabled image, so this reads Enabled. Enabled must
      // therefore be set before this runs, as ResumeButtonEnabled does.
      _resumeButton.Image = _resumeButton.Enabled
          ? tempImageScheme.ItsResumePlaybackNeutralImage
          : tempImageScheme.ItsResumePlaybackDisabledImage;
    }

    /// <summary>
    /// Highlights the matching button through the image-only overloads, then stores the state. An
    /// unlisted state changes no image but is still stored.
    /// </summary>
    public void SetPlayerState(PlayerState state)
    {
      switch (state)
      {
        case PlayerState.FastForward:
          _fastButton_Click();
          break;

        case PlayerState.Paused:
          _pauseButton_Click();
          break;

        case PlayerState.Play:
          _playButton_Click();
          break;

        case PlayerState.Rewind:
          _rewindButton_Click();
          break;

        case PlayerState.PlayToCurrent:
          _playButton_Click();
          break;
        case PlayerState.Resume:
          _resumeButton_Click();
          break;
      }

      _playerState = state;
    }

    private delegate void SetTimespanDelegate(TimeSpan span);

    /// <summary>
    /// When called off the UI thread, it queues itself with BeginInvoke and returns at once, so the
    /// label and the synchronizer are updated later on the UI thread.
    /// </summary>
    public void SetTimespan(TimeSpan span)
    {
      if (InvokeRequired)
      {
        BeginInvoke(new SetTimespanDelegate(SetTimespan), span);
        return;
      }

      _timeSpanLabelTime.Text = _ConvertTimespanToString(span);
      _synchronizer.Sync(span);
    }

    /// <summary>
    /// Updates only the label; unlike SetTimespan, it does not call _synchronizer.Sync.
    /// </summary>
    private void _OnTimeSpanAltered(TimeSpan timeSpan)
    {
      _timeSpanLabelTime.Text = _ConvertTimespanToString(timeSpan);
    }

    /// <summary>
    /// Drops the click unless the timer has ticked since the last accepted click. Clearing the flag
    /// is what enforces the gap.
    /// </summary>
    protected void OnDecreaseTimeButtonClick(object sender, EventArgs e)
    {
      if (!_clickTimerIsAvailable)
      {
        return;
      }

      _clickTimer.Start();
      _clickTimerIsAvailable = false;

      _eventAggregator.GetEvent<DecreaseTimeSpanEvent>().Publish(EventArgs.Empty);
    }

    /// <summary>
    /// Publishes the requested state together with a resource string; the button image changes only
    /// when SetPlayerState is called.
    /// </summary>
    protected void OnFastButtonClick(object sender, EventArgs e)
    {
      _eventAggregator.GetEvent<PlayerStateChangedEvent>().Publish(new CommandChangedEventArgs(PlayerState.FastForward, RalnoVan.Properties.Resources.FAST_FORWARD_BUTTON));
    }

    protected void OnResumeButtonClick(object sender, EventArgs e)
    {
      _eventAggregator.GetEvent<PlayerStateChangedEvent>().Publish(new CommandChangedEventArgs(PlayerState.Resume, RalnoVan.Properties.Resources.RESUME_BUTTON));
    }

    protected void OnIncreaseTimeButtonClick(object sender, EventArgs e)
    {
      if (!_clickTimerIsAvailable)
      {
        return;
      }

      _clickTimer.Start();
      _clickTimerIsAvailable = false;

      _eventAggregator.GetEvent<IncreaseTimeSpanEvent>().Publish(EventArgs.Empty);
    }

    protected void OnPauseButtonLabelClick(object sender, EventArgs e)
    {
      _eventAggregator.GetEvent<PlayerStateChangedEvent>().Publish(new CommandChangedEventArgs(PlayerState.Paused, RalnoVan.Properties.Resources.PAUSE_BUTTON));
    }

    protected void OnPlayButtonClick(object sender, EventArgs e)
    {
      _eventAggregator.GetEvent<PlayerStateChangedEvent>().Publish(new CommandChangedEventArgs(PlayerState.Play, RalnoVan.Properties.Resources.PLAY_BUTTON));
    }

    protected void OnRewindButtonClick(object sender, EventArgs e)
    {
      _eventAggregator.GetEvent<PlayerStateChangedEvent>().Publish(new CommandChangedEventArgs(PlayerState.Rewind, RalnoVan.Properties.Resources.REWIND_BUTTON));
    }

    /// <summary>
    /// Runs on every tick whether or not a click happened, reopening the plus/minus gate.
    /// </summary>
    private void OnClickTimerTimeElapsed(object sender, System.Timers.ElapsedEventArgs e) => _clickTimerIsAvailable = true;

    /// <summary>
    /// Drops fractional seconds, then shortens the standard "hh:mm:ss" text. For 45.7 s, "00:00:45"
    /// has its last ':' at index 5, so Substring(4) gives "0:45". For 1 h 2 min 5 s, trimming
    /// leading '0' and ':' from "01:02:05" gives "1:02:05". For zero the result is "0:00".
    /// </summary>
    private static string _ConvertTimespanToString(TimeSpan timeSpan)
    {
      string temp = TimeSpan.FromSeconds((int)timeSpan.TotalSeconds).ToString();

      if (timeSpan.TotalMinutes < 1)
      {
        var index = temp.LastIndexOf(':');

        if (index > 0)
        {
          temp = temp.Substring(index - 1);
        }
      }
      else
      {
        // Trims from the left only. Example: 10 minutes gives "00:10:00", which becomes "10:00";
        // the inner zeros are kept.
        temp = temp.TrimStart('0', ':');
      }

      return temp;
    }

    private void _decreaseTimeButton_Click(object sender, EventArgs e)
    {
      OnDecreaseTimeButtonClick(sender, e);
    }

    private void _fastButton_Click(object sender, EventArgs e)
    {
      OnFastButtonClick(sender, e);
    }

    private void _resumeButton_Click(object sender, EventArgs e)
    {
      OnResumeButtonClick(sender, e);
    }

    private void _increaseTimeButton_Click(object sender, EventArgs e)
    {
      OnIncreaseTimeButtonClick(sender, e);
    }

    private void _pauseButton_Click(object sender, EventArgs e)
    {
      OnPauseButtonLabelClick(sender, e);
    }

    private void _playButton_Click(object sender, EventArgs e)
    {
      OnPlayButtonClick(sender, e);
    }

    private void _rewindButton_Click(object sender, EventArgs e)
    {
      OnRewindButtonClick(sender, e);
    }

    /// <summary>
    /// Both mouse handlers assign the same image that UpdateImageForSelectedState sets.
    /// </summary>
    private void _increaseTimeButton_MouseEnter(object sender, EventArgs e)
    {
      _increaseTimeButton.Image = _provider.ItsDispalyImageScheme.ItsPlusImage;
    }

    private void _increaseTimeButton_MouseLeave(object sender, EventArgs e)
    {
      _increaseTimeButton.Image = _provider.ItsDispalyImageScheme.ItsPlusImage;
    }

    private void _decreaseTimeButton_MouseEnter(object sender, EventArgs e)
    {
      _decreaseTimeButton.Image = _provider.ItsDispalyImageScheme.ItsMinusImage;
    }

    private void _decreaseTimeButton_MouseLeave(object sender, EventArgs e)
    {
      _decreaseTimeButton.Image = _provider.ItsDispalyImageScheme.ItsMinusImage;
    }

    /// <summary>
    /// Sets Enabled before ResetPlaybackButtonImages reads it. The reset also clears any highlight
    /// until SetPlayerState or ResetColorScheme runs again.
    /// </summary>
    public void ResumeButtonEnabled(bool enabled)
    {
      _resumeButton.Enabled = enabled;
      ResetPlaybackButtonImages();
    }
  }
}
