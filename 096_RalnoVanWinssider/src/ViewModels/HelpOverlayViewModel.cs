using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Winssider.ViewModels
{
    [Export]
    public class HelpOverlayViewModel : NotificationObject
    {
        /// <summary>
        /// Settings key for the flag that records whether the main-screen help overlay has been
        /// shown.
        /// </summary>
        public const string HELP_OVERLAY_HAS_BEEN_SHOWN = "mainScreenHelpHasBeenShownFlag";
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Used to read and persist the shown flag between runs.
        /// </summary>
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private bool _itsShowOverlayFlag;

        /// <summary>
        /// Drives visibility of the help overlay view.
        /// </summary>
        public bool ItsShowOverlayFlag
        {
            get { return _itsShowOverlayFlag; }
            set { SetProperty(ref _itsShowOverlayFlag, value); }
        }
        
    }
}
