using System;
using RalnoVan.Enum;
using RalnoVan.Model.Interface;

namespace RalnoVan.Player
{
    /// <summary>
    /// Moves the window back once by the rewind span, then hands the player back the command it had
    /// before when that one was playing the file, otherwise pauses.
    /// </summary>
    public class RewindCommand : Command
    {
        private readonly DataPlayer ItsDataPlayer;
        private readonly TimeSpan ItsRewindTimeSpan;
        private readonly Command ItsUpcomingCommand;

        public RewindCommand(DataPlayer dataPlayer, IStickyEventAggregator eventAggregator, TimeSpan rewindTimeSpan, Command upcomingCommand, IDataWindow dataWindow = null)
            : base(eventAggregator, dataWindow)
        {
            ItsDataPlayer = dataPlayer;
            ItsRewindTimeSpan = rewindTimeSpan;
            ItsUpcomingCommand = upcomingCommand;
        }

        public override PlayerState ItsState { get { return PlayerState.Rewind; } }

        public override void Execute()
        {
            if (ItsDataWindow == null)
            {
                return;
            }

            ItsDataWindow.Rewind(ItsDataWindow.ItsHeadTime, -ItsRewindTimeSpan);
            ItsDataPlayer.ItsLastTick = DateTime.Now;

            if (!ReferenceEquals(ItsDataPlayer.ItsCurrentCommand, this))
            {
                return;
            }

            if (ItsUpcomingCommand is PlayFileCommand)
            {
                ItsDataPlayer.ItsCurrentCommand = ItsUpcomingCommand;
            }
            else
            {
                ItsDataPlayer.Pause();
            }
        }
    }
}
