using System;
using RalnoVan.Enum;
using RalnoVan.Model.Interface;

namespace RalnoVan.Player
{
    /// <summary>
    /// One playback tick over recorded data: the window moves on by the wall-clock time since the
    /// player's last tick, times the speed. At the end of the recording, or at the player's end
    /// time, the player pauses.
    /// </summary>
    public class PlayFileCommand : Command
    {
        private readonly DataPlayer ItsDataPlayer;

        public PlayFileCommand(DataPlayer dataPlayer, IStickyEventAggregator eventAggregator, IDataWindow dataWindow = null, int speed = 1)
            : base(eventAggregator, dataWindow)
        {
            ItsDataPlayer = dataPlayer;
            ItsSpeed = speed;
        }

        /// <summary>
        /// How many recorded seconds pass per wall-clock second; above one the player fast-forwards.
        /// </summary>
        public int ItsSpeed { get; private set; }

        public override PlayerState ItsState { get { return ItsSpeed > 1 ? PlayerState.FastForward : PlayerState.Play; } }

        /// <summary>
        /// Doubles the speed.
        /// </summary>
        public void SpeedUp()
        {
            ItsSpeed *= 2;
        }

        public override void Execute()
        {
            if (ItsDataWindow == null)
            {
                return;
            }

            DateTime now = DateTime.Now;
            // With no earlier tick the span is zero, so the first tick advances nothing.
            TimeSpan span = ItsDataPlayer.ItsLastTick.HasValue ? TimeSpan.FromTicks((now - ItsDataPlayer.ItsLastTick.Value).Ticks * ItsSpeed) : TimeSpan.Zero;
            DateTime? endTime = ItsDataPlayer.ItsEndTime;
            if (endTime.HasValue && ItsDataWindow.ItsHeadTime + span > endTime.Value)
            {
                span = endTime.Value > ItsDataWindow.ItsHeadTime ? endTime.Value - ItsDataWindow.ItsHeadTime : TimeSpan.Zero;
            }

            bool hasRecordingEnded = ItsDataWindow.PlayFile(span);
            ItsDataPlayer.ItsLastTick = now;

            if ((hasRecordingEnded || (endTime.HasValue && ItsDataWindow.ItsHeadTime >= endTime.Value)) && ReferenceEquals(ItsDataPlayer.ItsCurrentCommand, this))
            {
                ItsDataPlayer.Pause();
            }
        }
    }
}
