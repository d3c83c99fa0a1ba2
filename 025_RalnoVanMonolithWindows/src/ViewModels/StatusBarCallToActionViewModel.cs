/*
 * Exported to MEF as ICallToActionViewModel, it backs a status-bar call to action: a message, a
 * link, whether to show that link and a command to navigate, drawing on settings, the token
 * repository, the auth service and events.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Provisioning.Services;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Monolith.Windows.ViewModels {
    [Export(typeof(ICallToActionViewModel))]
    public class StatusBarCallToActionViewModel : NotificationObject, ICallToActionViewModel {
        /// <summary>
        /// Readonly, so both links are fixed once the object is constructed, while ItsCtaUri holds
        /// the current link and can change at any time.
        /// </summary>
        private readonly string _trialCtaUri;
        private readonly string _renewCtaUri;
        private IEventAggregator _eventAggregator;
        private IAppSettingsAccessor _appSettingsAccessor;
        private ITokenRepository _tokenRepository;
        private string _ctaMessage;
        private string _ctaUri;
        private bool _showCtaUri;
        private IAuthService _authService;
        private DelegateCommand _navigateCtaCommand;

        /// <summary>
        /// Private setter: only this class replaces the command, and the view is notified when it
        /// does.
        /// </summary>
        public DelegateCommand ItsNavigateCtaCommand { get { return _navigateCtaCommand; } private set { _navigateCtaCommand = value; NotifyPropertyChanged(); } }
        public string ItsCtaMessage { get { return _ctaMessage; } set { _ctaMessage = value; NotifyPropertyChanged(); } }
        public string ItsCtaUri { get { return _ctaUri; } set { _ctaUri = value; NotifyPropertyChanged(); } }
        public bool ItsShowCtaUri { get { return _showCtaUri; } set { _showCtaUri = value; NotifyPropertyChanged(); } }
    }
}
