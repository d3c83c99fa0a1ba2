/*
 * Takes one step backwards in playback. Execute moves the DataWindow back by the span given at
 * construction and stamps the player's last update time. If the player is still on a Rewind
 * command, it then hands control on: to the upcoming command when that reports Play, or otherwise
 * to a new PlayFileCommand.
 */
using System;
using RalnoVan.Diagnostics;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Model;
using RalnoVan.Model.TimeWindow;
using RalnoVan.View;
using RalnoVan.Wifi;
using RalnoVan.WiSpy;
using Ninject;
using Ninject.Syntax;
using Settings = RalnoVan.Settings.Settings;

namespace RalnoVan.Controller
{
	public class RewindCommand : Command
	{
        private DataPlayer _itsDataPlayer;

        private DataWindow _itsDataWindow;

        private Command _itsUpcomingCommand;

        private TimeSpan _itsRewindTimeSpan;
        
        /// <summary>
        /// upcomingCommand is the command to resume after the rewind; it is only kept if its state
        /// is Play.
        /// </summary>
        public RewindCommand (TimeSpan rewindTimeSpan, Command upcomingCommand)
		{
		    ItsRewindTimeSpan = rewindTimeSpan;
            ItsUpcomingCommand = upcomingCommand;
		    ItsDataPlayer = DependencyInjection.Instance.ItsKernel.Get<DataPlayer>();
            ItsDataWindow = DependencyInjection.Instance.ItsKernel.Get<DataWindow>();
        }

        private DataPlayer ItsDataPlayer 
        { 
            get
            {
                return _itsDataPlayer;
            }

            set 
            {
                _itsDataPlayer = value;
            }
        }

        private DataWindow ItsDataWindow 
        { 
            get
            {
                return _itsDataWindow;
            }
            
            set
            {
                _itsDataWindow = value;
            }
        }

        private Command ItsUpcomingCommand
        {
            get
            {
                return _itsUpcomingCommand;
            }
            
            set
            {
                _itsUpcomingCommand = value;
            }
        }

        private TimeSpan ItsRewindTimeSpan 
        {
            get 
            {
                return _itsRewindTimeSpan;
            }

            set
            {
                _itsRewindTimeSpan = value;
            }
        }

		public override void Execute()
		{
		    ItsDataWindow.Rewind(ItsRewindTimeSpan);
			// Resetting the timestamp makes the next PlayFileCommand measure elapsed time from the
			// rewind. Without it, the span since the earlier update would be played forward at
			// once, undoing the rewind.
			ItsDataPlayer.ItsLastUpdateTime = DateTime.Now;
		    // If the current command has already changed away from Rewind, it is left alone rather
		    // than overwritten.
		    if (ItsDataPlayer.ItsCurrentCommand.ItsState == PlayerState.Rewind) 
		    {
		        // For example, an upcoming PlayToCurrentCommand is kept because it reports Play,
		        // while an upcoming PauseCommand is replaced by a new PlayFileCommand.
		        ItsDataPlayer.ItsCurrentCommand = ItsUpcomingCommand.ItsState == PlayerState.Play ? ItsUpcomingCommand : new PlayFileCommand();
		    }
        }

        public override PlayerState ItsState
        {
            get { return PlayerState.Rewind; }
        }
	}
}
