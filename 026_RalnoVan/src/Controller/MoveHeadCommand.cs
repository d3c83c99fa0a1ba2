using System;
using RalnoVan.Model.TimeWindow;
using RalnoVan.View;
using Ninject;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;

namespace RalnoVan.Controller
{
    /// <summary>
    /// Jumps the data window head to a given time, keeping its length, and then optionally hands
    /// the player over to a follow-up command.
    /// </summary>
    public class MoveHeadCommand : Command
    {
        private DataPlayer itsDataPlayer;
        private DataWindow itsDataWindow;
        private Command itsUpcomingCommand;

        private DateTime itsNewHeadTime;
        private bool itsResetTailToStartTime;

        public MoveHeadCommand(DateTime headTime, bool resetTailToStartTime, Command upcomingCommand)
        {
            itsNewHeadTime = headTime;
            itsResetTailToStartTime = resetTailToStartTime;
            itsUpcomingCommand = upcomingCommand;

            itsDataPlayer = DependencyInjection.Instance.ItsKernel.Get<DataPlayer>();
            itsDataWindow = DependencyInjection.Instance.ItsKernel.Get<DataWindow>();
        }

        public override PlayerState ItsState
        {
            get { return PlayerState.Slower; }
        }

        public override void Execute()
        {
            // if we're changing the tail as well, we need to
            // reset it to 0, so we don't have an invalid tail time
            // for a brief instant before we get new data back
            if (itsResetTailToStartTime)
            {
                itsDataWindow.ResetTail();
            }

            itsDataWindow.UpdateTimes(itsNewHeadTime, itsDataWindow.ItsTimeSpan);

            // make sure data player doesn't keep overwriting the 'current time'
            itsDataPlayer.ItsCurrentTime = DateTime.Now;

            // either pause or start playing, if we need to
            if (itsDataPlayer.ItsCurrentCommand.ItsState == PlayerState.Slower)
            {
                itsDataPlayer.ItsCurrentCommand = itsUpcomingCommand ?? new PlayFileCommand();
            }
        }
    }
}
