/*
 * Moves the data window to a new head time and minimum tail span, then hands control back to the
 * player by restoring the command it was given, or starting file playback if that command is a
 * stop.
 */
using System;
using RalnoVan.Model.TimeWindow;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.View;
using Ninject;

namespace RalnoVan.Controller
{
    public class UpdateDataWindowTimesCommand : Command
    {
        private DataPlayer ItsPlayer;

        private DataWindow ItsDataWindow;

        private Command ItsParentTimeWindowHandler;

        private DateTime ItsHeadTime;
        private TimeSpan ItsTailMinSpan;

        public UpdateDataWindowTimesCommand(
            DateTime headTime,
            TimeSpan span,
            Command upcomingCommand)
        {
            ItsHeadTime = headTime;
            ItsTailMinSpan = span;
            ItsParentTimeWindowHandler = upcomingCommand;

            // Both services are resolved from the kernel when the command is built, so the kernel
            // must already be configured by then.
            ItsPlayer = DependencyInjection.Instance.ItsKernel.Get<DataPlayer>();
            ItsDataWindow = DependencyInjection.Instance.ItsKernel.Get<RalnoVan.Model.TimeWindow.DataWindow>();
        }

        public override PlayerState ItsState
        {
            get { return PlayerState.UpdateWindowTimes; }
        }

        public override void Execute()
        {
            ItsDataWindow.UpdateTimes(ItsHeadTime, ItsTailMinSpan);
            ItsPlayer.ItsStartTime = DateTime.Now;
            // The player's current command is swapped only while it is still in the update-window
            // state; any other command set meanwhile is left alone.
            if (ItsPlayer.ItsCurrentCommand.ItsState == PlayerState.UpdateWindowTimes)
            {
                ItsPlayer.ItsCurrentCommand = ItsParentTimeWindowHandler.ItsState == PlayerState.Stop
                                                    ? new PlayFileCommand()
                                                    : ItsParentTimeWindowHandler;
            }
        }
    }
}
