/*
 * Connects the playback user control to the DataWindow and DataPlayer. The public handlers take
 * control events (span up or down, player state chosen), drive the DataPlayer and echo the result
 * back to the control. The private handlers listen to the model's DataWindowAlteredEvent and
 * CommandChangedEvent to keep the control's display in step. ItsPlaybackUserControl must be
 * assigned before any handler runs, because the handlers call into it. Initialize subscribes to
 * the model events, and Dispose removes those subscriptions.
 */
using System;
using RalnoVan.Model.TimeWindow;
using RalnoVan.View;

namespace RalnoVan.Controller
{
    public class PlaybackController : IDisposable
    {
        #region Constructors (1) 

        /// <summary>
        /// The constructor only stores collaborators; no events are subscribed until Initialize is
        /// called.
        /// </summary>
        public PlaybackController(DataWindow dataWindow, DataPlayer dataPlayer)
        {
            ItsDataWindow = dataWindow;
            ItsDataPlayer = dataPlayer;
        }

        #endregion Constructors 

        #region Properties (3) 

        private DataPlayer ItsDataPlayer { get; set; }

        private RalnoVan.Model.TimeWindow.DataWindow ItsDataWindow { get; set; }

        /// <summary>
        /// Set from outside after construction; it is left null until a caller assigns it.
        /// </summary>
        public PlaybackUserControl ItsPlaybackUserControl { get; set; }

        #endregion Properties 

        #region Methods (8) 

        #region Public Methods (5) 

        /// <summary>
        /// Dispose of this object.
        /// </summary>
        public void Dispose()
        {
            UnhookEvents();
        }

        /// <summary>
        /// Each call adds the two model subscriptions again, so calling it twice makes each handler
        /// run twice per event.
        /// </summary>
        public void Initialize()
        {
            HookEvents();
        }

        /// <summary>
        /// Steps the span down a fixed ladder (60, 45, 30, 20, 10, 5, 2, 1 minutes, then 30
        /// seconds) to the largest rung strictly below the current span. For example, 45 minutes
        /// becomes 30 and 90 becomes 60. Anything of 1 minute or less becomes 30 seconds, which is
        /// the floor.
        /// </summary>
        public void PlaybackControl_DecreaseTimeSpanEvent(Object sender, EventArgs e)
        {
            TimeSpan newTimespan;
            double origTimeSpanInMinutes = ItsDataWindow.ItsTimeSpan.TotalMinutes;

            if (origTimeSpanInMinutes > 60)
            {
                newTimespan = TimeSpan.FromMinutes(60);
            }
            else if (origTimeSpanInMinutes > 45)
            {
                newTimespan = TimeSpan.FromMinutes(45);
            }
            else if (origTimeSpanInMinutes > 30)
            {
                newTimespan = TimeSpan.FromMinutes(30);
            }
            else if (origTimeSpanInMinutes > 20)
            {
                newTimespan = TimeSpan.FromMinutes(20);
            }
            else if (origTimeSpanInMinutes > 10)
            {
                newTimespan = TimeSpan.FromMinutes(10);
            }
            else if (origTimeSpanInMinutes > 5)
            {
                newTimespan = TimeSpan.FromMinutes(5);
            }
            else if (origTimeSpanInMinutes > 2)
            {
                newTimespan = TimeSpan.FromMinutes(2);
            }
            else if (origTimeSpanInMinutes > 1)
            {
                newTimespan = TimeSpan.FromMinutes(1);
            }
            else 
            {
                newTimespan = TimeSpan.FromSeconds(30);
            }

            // The head time is kept, so only the window's length changes. The control is then told
            // the new span directly rather than waiting for an event.
            ItsDataPlayer.UpdateDataWindowTimesImmediate(ItsDataWindow.ItsHeadTime, newTimespan);
            ItsPlaybackUserControl.SetTimespan(newTimespan);
        }

        /// <summary>
        /// Steps the span up the same ladder to the smallest rung strictly above the current span;
        /// for example, 30 minutes becomes 45.
        /// </summary>
        public void PlaybackControl_IncreaseTimeSpanEvent(Object sender, EventArgs e)
        {
            TimeSpan newTimespan =  TimeSpan.MinValue;
            double origTimeSpanInMinutes = ItsDataWindow.ItsTimeSpan.TotalMinutes;

            // Half a minute is 30 seconds, so any span shorter than that rises to 30 seconds.
            if (origTimeSpanInMinutes < .50) 
            {
                 newTimespan =  TimeSpan.FromSeconds(30);
            }
            else if (origTimeSpanInMinutes < 1) 
            {
                 newTimespan =  TimeSpan.FromMinutes(1);
            }
            else if (origTimeSpanInMinutes < 2) 
            {
                 newTimespan =  TimeSpan.FromMinutes(2);
            }
            else if (origTimeSpanInMinutes < 5) 
            {
                 newTimespan =  TimeSpan.FromMinutes(5);
            }
            else if (origTimeSpanInMinutes < 10) 
            {
                 newTimespan =  TimeSpan.FromMinutes(10);
            }
            else if (origTimeSpanInMinutes < 20) 
            {
                 newTimespan =  TimeSpan.FromMinutes(20);
            }
            else if (origTimeSpanInMinutes < 30) 
            {
                 newTimespan =  TimeSpan.FromMinutes(30);
            }
            else if (origTimeSpanInMinutes < 45) 
            {
                 newTimespan =  TimeSpan.FromMinutes(45);
            }
            else if (origTimeSpanInMinutes < 60) 
            {
                 newTimespan =  TimeSpan.FromMinutes(60);
            }
            else if (origTimeSpanInMinutes >= 60) 
            {
                // At 60 minutes or more the span is not raised. It is rebuilt from its whole
                // minutes, so 75.5 minutes becomes 75 minutes and 60 stays 60.
                newTimespan = new TimeSpan(hours:0,minutes:(int)origTimeSpanInMinutes,seconds:0);
            }

            ItsDataPlayer.UpdateDataWindowTimesImmediate(ItsDataWindow.ItsHeadTime, newTimespan);
            ItsPlaybackUserControl.SetTimespan(newTimespan);
        }
        /// <summary>
        /// Maps the chosen state to the matching DataPlayer call and button state. States without a
        /// case do nothing.
        /// </summary>
        public void PlaybackControl_PlayerStateChangedEvent(Object sender, CommandChangedEventArgs e)
        {
            switch (e.ItsPlayerState)
            {
                case PlayerState.Pause:
                    ItsDataPlayer.Pause();
                    ItsPlaybackUserControl.SetButtonState_Pause();
                    break;
                case PlayerState.Play:
                    ItsDataPlayer.Play();
                    ItsPlaybackUserControl.SetButtonState_Play();
                    break;
                case PlayerState.FastForward:
                    ItsDataPlayer.FastForward();
                    ItsPlaybackUserControl.SetButtonState_FastForward();
                    break;
                case PlayerState.Rewind:
                    ItsDataPlayer.Rewind();
                    ItsPlaybackUserControl.SetButtonState_Rewind();
                    break;
            }
        }

        #endregion Public Methods 

        #region Protected Methods (2) 

        protected void HookEvents()
        {
            ItsDataWindow.DataWindowAlteredEvent.ItsEvent += DataWindow_DataWindowAlteredEvent;

            ItsDataPlayer.CommandChangedEvent.ItsEvent += DataPlayer_CommandChangedEvent;
        }

        /// <summary>
        /// Mirrors HookEvents so that each subscription made there is removed.
        /// </summary>
        protected void UnhookEvents()
        {
            ItsDataWindow.DataWindowAlteredEvent.ItsEvent -= DataWindow_DataWindowAlteredEvent;
            ItsDataPlayer.CommandChangedEvent.ItsEvent -= DataPlayer_CommandChangedEvent;
        }

        #endregion Protected Methods 

        #region Private Methods (2) 

        /// <summary>
        /// Keeps the control's displayed state matching whatever command the player reports it has
        /// switched to.
        /// </summary>
        private void DataPlayer_CommandChangedEvent(Object sender, CommandChangedEventArgs e)
        {
            ItsPlaybackUserControl.SetPlayerState(e.ItsPlayerState);
        }

        private void DataWindow_DataWindowAlteredEvent(Object sender, DataWindowAlteredEventArgs e)
        {
            // Alterations tagged with a different session are ignored, so the displayed span
            // follows only the current session.
            if (e.ItsSessionTag != ItsDataWindow.ItsSessionTag)
            {
                return;
            }

            ItsPlaybackUserControl.SetTimespan(ItsDataWindow.ItsTimeSpan);
        }

        #endregion Private Methods 
        #endregion Methods 
    }
}
