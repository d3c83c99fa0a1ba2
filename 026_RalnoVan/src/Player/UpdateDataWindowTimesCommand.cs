/*
 * Moves the main data window to a new head time and span, then passes that head time to a
 * callback. The constructor takes the data player and the Wi-Fi data window from the Ninject
 * kernel when they are not supplied. Execute needs both the data window and the player. It keeps
 * the window's current span when none was given. It updates the Wi-Fi window as well for the
 * sweep-device model type, stamps the player's last tick, and runs the callback only while this
 * command is still the player's current command.
 */
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Interface;
using Ninject;
using System;
using System.Diagnostics;
using RalnoVan.Controller;

namespace RalnoVan.Player
{
    public class UpdateDataWindowTimesCommand : Command
    {
        private DateTime ItsHeadTime { get; set; }
        public override Enum.PlayerState ItsState { get { return Enum.PlayerState.SettingTimeSpan; } }
        private TimeSpan ItsTimeSpan { get; set; }
        private IDataWindow ItsWifiDataWindow { get; set; }
        private readonly Action<DateTime> ItsNextAction;
        internal IDataPlayer ItsDataPlayer;

        public UpdateDataWindowTimesCommand(Action<DateTime> nextAction, IStickyEventAggregator eventAggregator,
                                            DateTime headTime, TimeSpan span = default(TimeSpan), IDataPlayer dataPlayer = null,
                                            IDataWindow dataWindow = null, IDataWindow wifiDataWindow = null)
            : base(eventAggregator, dataWindow)
        {
            ItsNextAction = nextAction;
            ItsHeadTime = headTime;
            ItsTimeSpan = span;
            // The as cast gives null for any IDataPlayer that is not a DataPlayer, and Execute
            // then stops with a warning.
            ItsDataPlayer = dataPlayer ?? DependencyInjection.Instance.ItsKernel.Get<IDataPlayer>() as DataPlayer;
            ItsWifiDataWindow = wifiDataWindow ?? DependencyInjection.Instance.ItsKernel.Get<IDataWindow>(DataModelType.Wifi.GetDescription());
        }

        public override void Execute()
        {
            if (ItsDataWindow == null || ItsDataPlayer == null)
            {
                Trace.TraceWarning("UpdateDataWindowTimesCommand::Execute, ItsDataWindow or ItsDataPlayer is null.");
                return;
            }

            var timeSpan = ItsTimeSpan;

            // A zero span means none was passed, since zero is the parameter's default. For
            // example, omitting span keeps the window's existing span, and that span is stored
            // back into ItsTimeSpan, so later runs reuse it.
            if (timeSpan.Equals(default(TimeSpan)))
            {
                ItsTimeSpan = ItsDataWindow.ItsTimeSpan;
            }

            ItsDataWindow.UpdateTimes(ItsHeadTime, ItsTimeSpan);
            
            if (ItsDataModelType == DataModelType.SweepDevice)
            {
                // Both windows get the same head time and span so they stay aligned.
                ItsWifiDataWindow.UpdateTimes(ItsHeadTime, ItsTimeSpan);
            }

            // The tick is stamped even when the callback is skipped below.
            ItsDataPlayer.ItsLastTick = DateTime.Now;
            //Only perform the next action if the calling command is the current command.
            if (ItsDataPlayer.ItsCurrentCommand.Equals(this))
            {
                ItsNextAction(ItsHeadTime);
            }
        }
    }
}
