/*
 * Advances playback of recorded data each time Execute runs. It measures the wall-clock time since
 * the DataPlayer's last update and asks the DataWindow to play that much sweep data from the file.
 * When the store holds network data, it plays that as well. The DataPlayer, DataStore and
 * DataWindow are the instances the Ninject kernel returns at construction. If sweep playback
 * reports it cannot go on and the session is not live, the player's current command is replaced
 * with a PauseCommand.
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
    public class PlayFileCommand : Command
    {
        private DataPlayer _itsDataPlayer;

        private DataStore _itsDataStore;

        private DataWindow _itsDataWindow;

        public PlayFileCommand ()
        {
            ItsDataPlayer = DependencyInjection.Instance.ItsKernel.Get<DataPlayer>();
            ItsDataStore = DependencyInjection.Instance.ItsKernel.Get<DataStore>();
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

        private DataStore ItsDataStore
        {
            get
            {
                return _itsDataStore;
            }

            set
            {
                _itsDataStore = value;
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

		public override void Execute()
		{
			DateTime now = DateTime.Now;
			TimeSpan span;
		    // On the first run ItsLastUpdateTime is null, so the span is zero and nothing
		    // advances; the timestamp stored at the end starts the clock for the next run.
		    if (ItsDataPlayer.ItsLastUpdateTime != null)
		    {
		        span = now - ItsDataPlayer.ItsLastUpdateTime.Value;
		    }
		    else
		    {
		        span = TimeSpan.FromSeconds(0);
		    }
		    // Short-circuiting means PlaySweepFileData is only called when sweeps exist. The live
		    // flag is only consulted when sweep playback returns false, so a live session keeps
		    // playing after the file data runs out.
		    if (ItsDataStore.SweepCount > 0 && !(ItsDataWindow.PlaySweepFileData(span) || ItsDataStore.ItsCurrentSessionIsLiveFlag))
		        ItsDataPlayer.ItsCurrentCommand = new PauseCommand();
            if (ItsDataStore.WifiCount > 0) ItsDataWindow.PlayNetworkFileData();
		    // Stored last and even after switching to pause, so the next Execute measures only the
		    // time since this one.
		    ItsDataPlayer.ItsLastUpdateTime = now;
		}

        public override PlayerState ItsState
        {
            get { return PlayerState.Play; }
        }
    }
}
