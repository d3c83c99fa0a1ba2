using System;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Model;
using RalnoVan.Model.TimeWindow;
using RalnoVan.View;
using Ninject;

namespace RalnoVan.Controller
{
    /// <summary>
    /// Plays the recording as PlayFileCommand does, each step the elapsed time times the speed; each
    /// SpeedUp doubles the speed. At the end of the recording the player pauses.
    /// </summary>
    public class FastForwardCommand : Command
    {
        private readonly DataPlayer _itsDataPlayer;
        private readonly DataStore _itsDataStore;
        private readonly DataWindow _itsDataWindow;
        private int _itsSpeed = 2;

        public FastForwardCommand()
        {
            _itsDataPlayer = DependencyInjection.Instance.ItsKernel.Get<DataPlayer>();
            _itsDataStore = DependencyInjection.Instance.ItsKernel.Get<DataStore>();
            _itsDataWindow = DependencyInjection.Instance.ItsKernel.Get<DataWindow>();
        }

        public override PlayerState ItsState
        {
            get { return PlayerState.FastForwarding; }
        }

        public void SpeedUp()
        {
            _itsSpeed *= 2;
        }

        public override void Execute()
        {
            DateTime now = DateTime.Now;
            TimeSpan span = _itsDataPlayer.ItsLastUpdateTime.HasValue
                                ? TimeSpan.FromTicks((now - _itsDataPlayer.ItsLastUpdateTime.Value).Ticks * _itsSpeed)
                                : TimeSpan.Zero;
            if (_itsDataStore.SweepCount > 0 && !_itsDataWindow.PlaySweepFileData(span))
                _itsDataPlayer.ItsCurrentCommand = new PauseCommand();
            if (_itsDataStore.WifiCount > 0) _itsDataWindow.PlayNetworkFileData();
            _itsDataPlayer.ItsLastUpdateTime = now;
        }
    }
}
