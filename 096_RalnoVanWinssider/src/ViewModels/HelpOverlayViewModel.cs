/*
 * Drives the help overlay. It listens for WiFi app-state changes and raises ItsShowOverlayFlag for
 * binding the first time the initial state is reached, recording that in a default setting.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFiFrontend.Enums;
using RalnoVan.WiFiFrontend.Events;

namespace RalnoVan.Winssider.ViewModels
{
    [Export]
    public class HelpOverlayViewModel : NotificationObject
    {
        /// <summary>
        /// Setting key that is read and written through IAppSettingsAccessor. Renaming it loses the
        /// record that the overlay was already shown.
        /// </summary>
        public const string HELP_OVERLAY_HAS_BEEN_SHOWN = "mainScreenHelpHasBeenShownFlag";
        private readonly IEventAggregator _eventAggregator;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private bool _itsShowOverlayFlag;

        /// <summary>
        /// The overlay shows itself once, the first time the program enters its initial state (as the Mac composer's
        /// empty-state watcher does); Help > Help Overlay shows it at any time.
        /// </summary>
        [ImportingConstructor]
        public HelpOverlayViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor)
        {
            _eventAggregator = eventAggregator;
            _appSettingsAccessor = appSettingsAccessor;
            _eventAggregator.GetEvent<WiFiAppStateChangedEvent>().Subscribe(state =>
            {
                // For example, the first Initial with the setting false passes the check, sets the
                // flag and writes true. Any later Initial, or any other state, returns early.
                if (state != WiFiAppStateType.Initial || _appSettingsAccessor.ReadDefaultSetting<bool>(HELP_OVERLAY_HAS_BEEN_SHOWN))
                    return;
                // The flag is raised before the setting is written, and this handler only ever
                // sets it to true.
                ItsShowOverlayFlag = true;
                _appSettingsAccessor.WriteDefaultSetting(HELP_OVERLAY_HAS_BEEN_SHOWN, true);
            }, true);
        }

        public bool ItsShowOverlayFlag
        {
            get { return _itsShowOverlayFlag; }
            set { SetProperty(ref _itsShowOverlayFlag, value); }
        }
        
    }
}
