/*
 * Recording menu view model exported as itself and as IAppDataCollector. It keeps start and stop
 * commands, started and stopped flags, and click counters. The counters, the flags and the
 * click-name strings are internal, so other code in the assembly can reach them.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using IWSXConfigurator = RalnoVan.Inssider.Interfaces.IWSXConfigurator;

namespace RalnoVan.Inssider.Office.ViewModels
{
    [Export]
    [Export(typeof(IAppDataCollector))]
    public partial class WSXRecordingMenuViewModel : NotificationObject, IAppDataCollector
    {
        internal const string StartClicks = "start_clicks";
        internal const string StopClicks = "stop_clicks";
        internal const string RecordingMenuClicked = "recording_menu_clicked";
        /// <summary>
        /// These are two independent fields: nothing here keeps them opposite, so both can be true,
        /// or both false, at once.
        /// </summary>
        internal bool isStarted;
        internal bool isStopped;
        private readonly IEventAggregator _eventAggregator;
        private readonly IWSXConfigurator _wsxConfigurator;
        private readonly IUserConfirmer _userConfirmer;
        /// <summary>
        /// As int fields, these wrap past int.MaxValue under default unchecked arithmetic.
        /// </summary>
        internal int startClickCount;
        internal int stopClickCount;
        /// <summary>
        /// Null until assigned; the private setters let only this class assign them.
        /// </summary>
        private DelegateCommand _itsStartCommand;
        private DelegateCommand _itsStopCommand;

        public DelegateCommand ItsStartCommand
        {
            get
            {
                return _itsStartCommand;
            }
            private set
            {
                _itsStartCommand = value;
            }
        }

        public DelegateCommand ItsStopCommand
        {
            get
            {
                return _itsStopCommand;
            }
            private set
            {
                _itsStopCommand = value;
            }
        }
    }
}
