using System;
using Ninject;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Model.TimeWindow;

namespace RalnoVan.Controller
{
    /// <summary>
    /// The oldest generation's names for the player (026's oldest views and playback controls drive
    /// the one player by DataPlayer.Instance): Instance is the player the program's kernel gives, as
    /// the commands take it; MyDataWindow is the window it plays; MoveHead and SetTimeSpan hand the
    /// window update command the new head or span, keeping the other as the window has it.
    /// </summary>
    public partial class DataPlayer
    {
        public static DataPlayer Instance
        {
            get { return DependencyInjection.Instance.ItsKernel.Get<DataPlayer>(); }
        }

        public DataWindow MyDataWindow
        {
            get { return this.ItsDataWindow; }
        }

        public void MoveHead(DateTime headTime)
        {
            this.UpdateDataWindowTimes(headTime, this.ItsDataWindow.ItsTimeSpan);
        }

        public void SetTimeSpan(TimeSpan span)
        {
            this.UpdateDataWindowTimes(this.ItsDataWindow.ItsHeadTime, span);
        }
    }
}
