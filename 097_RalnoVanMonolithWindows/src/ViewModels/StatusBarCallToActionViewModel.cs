/*
 * Status bar call-to-action view model exported under ICallToActionViewModel and built on
 * NotificationObject. It binds a message, a URI and a flag for showing that URI, together with a
 * navigate command whose setter is private. It holds the event aggregator, settings accessor,
 * token repository and current user. Two purchase strings are readonly instance fields.
 */
using System.ComponentModel.Composition;
using Magpie.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Monolith.Windows.Enums;
using RalnoVan.Networking;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Provisioning.Windows.Services;
using WPFLocalizeExtension.Engine;

namespace RalnoVan.Monolith.Windows.ViewModels
{
    [Export(typeof(ICallToActionViewModel))]
    public partial class StatusBarCallToActionViewModel : NotificationObject, ICallToActionViewModel
    {
        /// <summary>
        /// Readonly instance fields rather than const, so their text is fixed per instance in a
        /// constructor and can come from values known only at run time.
        /// </summary>
        private readonly string PURCHASE_NOW;

        private readonly string PURCHASE_URL;

        private IEventAggregator _eventAggregator;
        private IAppSettingsAccessor _appSettingsAccessor;
        private ITokenRepository _tokenRepository;
        private string _ctaMessage;
        private string _ctaUri;
        private bool _showCtaUri;
        private User _user;
        private DelegateCommand _navigateCtaCommand;

        /// <summary>
        /// Private setter, so only this class assigns the navigate command; the property raises no
        /// change notification.
        /// </summary>
        public DelegateCommand ItsNavigateCtaCommand { get; private set; }

        /// <summary>
        /// Each setter here raises PropertyChanged on every assignment, even when the new value
        /// equals the old one.
        /// </summary>
        public string ItsCtaMessage
        {
            get { return _ctaMessage; }
            set
            {
                _ctaMessage = value;
                RaisePropertyChanged(() => ItsCtaMessage);
            }
        }

        /// <summary>
        /// The URI and its visibility flag are separate, so setting ItsCtaUri does not make it
        /// visible until ItsShowCtaUri is set to true.
        /// </summary>
        public string ItsCtaUri
        {
            get { return _ctaUri; }
            set
            {
                _ctaUri = value;
                RaisePropertyChanged(() => ItsCtaUri);
            }
        }

        public bool ItsShowCtaUri
        {
            get { return _showCtaUri; }
            set
            {
                _showCtaUri = value;
                RaisePropertyChanged(() => ItsShowCtaUri);
            }
        }
    }
}
