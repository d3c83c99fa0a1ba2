using RalnoVan.Infrastructure.Events;
using RalnoVan.LicenseModule.Common;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;
using INetworkConnectionService = RalnoVan.Infrastructure.Interfaces.INetworkConnectionService;

namespace RalnoVan.License.Windows.ViewModels
{
    /// <summary>
    /// The view model's constructor, its Register command (the window's one binding) and the status the
    /// registration handler posts, written from the handler's calls and the view model's fields.
    /// </summary>
    public partial class RegistrationWindowViewModel
    {
        public RegistrationWindowViewModel(IEventAggregator eventAggregator, ApplicationRegistrationInfo applicationRegistrationInfo,
            ILicenseService licenseService, INetworkConnectionService networkConnectionService, bool entitlementExpiredFlag = false,
            ILicenseValidator licenseValidator = null)
        {
            _eventAggregator = eventAggregator;
            _licenseService = licenseService;
            _networkConnectionReferenceService = networkConnectionService;
            _licenseValidator = licenseValidator;
            ItsEntitlementExpiredFlag = entitlementExpiredFlag;
            ItsApplicationRegistrationInfo = applicationRegistrationInfo;
            ItsUserRegistrationInfo = new UserRegistrationInfo();
            ItsRegisterCommand = new DelegateCommand(Register);
        }

        /// <summary>
        /// Shows a registration outcome; a failure is also announced, and while offline it is shown as
        /// the missing connection.
        /// </summary>
        public void RegisterStatus(LicenseResponseEnum response)
        {
            if (response != LicenseResponseEnum.Success)
            {
                if (!_networkConnectionReferenceService.IsInternetAvailable())
                {
                    response = LicenseResponseEnum.NoInternetConnection;
                }

                _eventAggregator.GetEvent<InvalidRegistrationEvent>().Publish(response.ToString());
            }

            ItsNotificationText = response.LicenseResponseToString();
            OnPropertyChanged(nameof(ItsNotificationText));
        }

        /// <summary>
        /// Registers the details the window holds with the licence service; the validator, when one is
        /// given, then checks them.
        /// </summary>
        private async void Register()
        {
            ItsAttemptingRegistrationFlag = true;
            LicenseResponse response = await _licenseService.Register(ItsUserRegistrationInfo);
            ItsRegistrationCompletedFlag = response.LicenseResponseType == LicenseResponseEnum.Success;
            verificationResult = _licenseValidator?.Validate(ItsUserRegistrationInfo);
            RegisterStatus(response.LicenseResponseType);
            ItsAttemptingRegistrationFlag = false;
        }
    }
}
