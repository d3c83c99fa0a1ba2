/*
 * Plays device data rather than file data. Each Execute asks the DataWindow to play device sweep
 * data and network device data, each only when the DataStore holds entries of that kind. Unlike
 * PlayFileCommand it keeps no timestamp and never replaces the player's command itself.
 */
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
    public class PlayToCurrentCommand : Command
    {
        private DataStore _itsDataStore;

        private DataWindow _itsDataWindow;

        /// <summary>
        /// Both collaborators come from the Ninject kernel, so this command acts on whatever
        /// DataStore and DataWindow the kernel returns.
        /// </summary>
        public PlayToCurrentCommand()
        {
            ItsDataStore = DependencyInjection.Instance.ItsKernel.Get<DataStore>();
            ItsDataWindow = DependencyInjection.Instance.ItsKernel.Get<DataWindow>();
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
            if (ItsDataStore.SweepCount > 0) 
            {
                ItsDataWindow.PlaySweepDeviceData();
            }
            
            if (ItsDataStore.WifiCount > 0) 
            {
                ItsDataWindow.PlayNetworkDeviceData();
            }
        }

        /// <summary>
        /// Reports Play, the same state as PlayFileCommand, so state checks such as RewindCommand's
        /// treat both alike.
        /// </summary>
        public override PlayerState ItsState
        {
            get { return PlayerState.Play; }
        }
    }
}
