/*
 * Backs the login and license-activation screens through bindable flags, text fields and commands.
 * Login runs AttemptLoginAsync, then RetryOnBadProxyAsync against the authentication service, then
 * EntitledToRun, and publishes RefreshUserEvent only for an entitled user; the class also
 * subscribes to that event to keep _user current. License activation checks connectivity,
 * registers through the license service, checks the license with IsEntitledToRun and publishes
 * LicenseUpdatedEvent. Proxy values are loaded from the proxy service by ShowProxy, and SaveProxy
 * saves them and broadcasts them as one string. _loginSuccess links license activation to the quit
 * command, and the two [Import] fields are filled by MEF after the constructor runs, so nothing
 * that uses them may run during construction.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Net;
using System.Security;
using System.Threading.Tasks;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Provisioning.Events;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RestSharp.Extensions;
using INetworkConnectionService = RalnoVan.Infrastructure.Interfaces.INetworkConnectionService;

namespace RalnoVan.ViewModel
{
    /// <summary>
    /// Authorization/login screen View Model.
    /// </summary>
    [Export]
    public class AuthViewModel : NotificationObject
    {
        #region Data

        private readonly IEventAggregator _eventAggregator;
        private readonly AuthenticationService<User> _authenticationService;
        private readonly INetworkConnectionService _networkConnection;
        /// <summary>
        /// Lazy, so the proxy service is resolved on the first .Value access in ShowProxy,
        /// SaveProxy or RetryOnBadProxyAsync, not at composition.
        /// </summary>
        [Import]
        protected Lazy<IProxyConfigurationService> _proxyConfigurationService;
        [Import]
        protected ILicenseService _licenseService;

        /// <summary>
        /// Replaced by the result of each login attempt and by every RefreshUserEvent;
        /// DoCancelLicenseRegistration reads it to decide whether to publish a cancel.
        /// </summary>
        private User _user;

        private bool _showLicenseSettingsFlag;

        private string _email;
        private bool _userErrorFlag;
        private bool _networkErrorFlag;
        private string _userErrorMessage;
        private bool _verifyingFlag;
        private bool _loginCredsError;
        private bool _licenseCredsError;
        private bool _licenseExpirationError;
        private bool _noSubscriptionError;
        private UserRegistrationInfo _userRegistrationInfo;

        /// <summary>
        /// Set by AttemptLicenseActivationAsync and consumed once by DoCancelLicenseRegistration,
        /// which resets it to false.
        /// </summary>
        private bool _loginSuccess;

        #region Proxy Settings

        /// <summary>
        /// Edited through the ItsProxy* properties, filled from the proxy service in ShowProxy and
        /// joined into one string by CleanUpProxyString.
        /// </summary>
        private string _proxyAddress;
        private string _proxyPort;
        private string _proxyUser;
        private string _proxyPass;

        private bool _showProxySettings;

        private DelegateCommand _showProxyCommand;
        private DelegateCommand _saveProxyCommand;
        private DelegateCommand _cancelProxyCommand;
        private DelegateCommand _showLicenseSettingsCommand;

        private DelegateCommand _showLoginSettingsCommand;

        private DelegateCommand _quitCommand;

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Editing the email clears ItsErrorFlag, so an error from an earlier attempt is hidden as
        /// soon as the user types.
        /// </summary>
        public string ItsEmail
        {
            get => this._email;
            set
            {
                this._email = value;
                this.ItsErrorFlag = false;
                this.RaisePropertyChanged(() => this.ItsEmail);
            }
        }

        public bool ItsErrorFlag
        {
            get => this._userErrorFlag;
            set
            {
                this._userErrorFlag = value;
                this.RaisePropertyChanged(() => this.ItsErrorFlag);
            }
        }

        public bool ItsNetworkErrorFlag
        {
            get => this._networkErrorFlag;
            set
            {
                this._networkErrorFlag = value;
                this.RaisePropertyChanged(() => this.ItsNetworkErrorFlag);
            }
        }

        public bool ItsLoginCredentialsErrorFlag
        {
            get => this._loginCredsError;
            set
            {
                this._loginCredsError = value;
                this.RaisePropertyChanged(() => this.ItsLoginCredentialsErrorFlag);
            }
        }

        public bool ItsLicenseCredentialsErrorFlag
        {
            get => this._licenseCredsError;
            set
            {
                this._licenseCredsError = value;
                this.RaisePropertyChanged(() => this.ItsLicenseCredentialsErrorFlag);
            }
        }

        public bool ItsLicenseExpirationErrorFlag
        {
            get => this._licenseExpirationError;
            set
            {
                this._licenseExpirationError = value;
                this.RaisePropertyChanged(() => this.ItsLicenseExpirationErrorFlag);
            }
        }

        public bool ItsNoSubscriptionErrorFlag
        {
            get => this._noSubscriptionError;
            set
            {
                this._noSubscriptionError = value;
                this.RaisePropertyChanged(() => this.ItsNoSubscriptionErrorFlag);
            }
        }

        public string ItsErrorMessage
        {
            get => this._userErrorMessage;
            set
            {
                this._userErrorMessage = value;
                this.RaisePropertyChanged(() => this.ItsErrorMessage);
            }
        }

        /// <summary>
        /// Setting this flag to either value also clears ItsErrorFlag, so starting or ending
        /// verification wipes the shared error state.
        /// </summary>
        public bool ItsVerifyingFlag
        {
            get => this._verifyingFlag;
            set
            {
                this.ItsErrorFlag = false;
                this._verifyingFlag = value;
                this.RaisePropertyChanged(() => this.ItsVerifyingFlag);
            }
        }

        public DelegateCommand ItsShowProxyCommand
        {
            get => this._showProxyCommand;
            protected set => this._showProxyCommand = value;
        }

        public DelegateCommand ItsSaveProxyCommand
        {
            get => this._saveProxyCommand;
            protected set => this._saveProxyCommand = value;
        }

        public DelegateCommand ItsCancelProxyCommand
        {
            get => this._cancelProxyCommand;
            protected set => this._cancelProxyCommand = value;
        }

        #region Proxy Properties

        public string ItsProxyHttp
        {
            get => this._proxyAddress;
            set
            {
                this._proxyAddress = value;
                this.RaisePropertyChanged(() => this.ItsProxyHttp);
            }
        }

        public string ItsProxyPort
        {
            get => this._proxyPort;
            set
            {
                this._proxyPort = value;
                this.RaisePropertyChanged(() => this.ItsProxyPort);
            }
        }

        public string ItsProxyUser
        {
            get => this._proxyUser;
            set
            {
                this._proxyUser = value;
                this.RaisePropertyChanged(() => this.ItsProxyUser);
            }
        }

        public string ItsProxyPass
        {
            get => this._proxyPass;
            set
            {
                this._proxyPass = value;
                this.RaisePropertyChanged(() => this.ItsProxyPass);
            }
        }

        public bool ItsShowProxySettingsFlag
        {
            get => this._showProxySettings;
            set
            {
                this._showProxySettings = value;
                this.RaisePropertyChanged(() => this.ItsShowProxySettingsFlag);
            }
        }

        /// <summary>
        /// Unlike the other setters, this one skips the change notification when the value is
        /// unchanged.
        /// </summary>
        public bool ItsShowLicenseSettingsFlag
        {
            get => this._showLicenseSettingsFlag;
            set
            {
                if (this._showLicenseSettingsFlag == value)
                    return;
                this._showLicenseSettingsFlag = value;
                this.RaisePropertyChanged(() => this.ItsShowLicenseSettingsFlag);
            }
        }

        #endregion

        public DelegateCommand ItsShowLicenseSettingsCommand
        {
            get => this._showLicenseSettingsCommand;
            protected set => this._showLicenseSettingsCommand = value;
        }

        public DelegateCommand ItsShowLoginSettingsCommand
        {
            get => this._showLoginSettingsCommand;
            protected set => this._showLoginSettingsCommand = value;
        }

        public DelegateCommand ItsQuitCommand
        {
            get => this._quitCommand;
            protected set => this._quitCommand = value;
        }

        #endregion

        #region Constructors

        [ImportingConstructor]
        public AuthViewModel(
            IEventAggregator eventAggregator,
            AuthenticationService<User> authenticationService,
            User user)
        {
            this._eventAggregator = eventAggregator;
            this._authenticationService = authenticationService;
            this._user = user;
            this._userRegistrationInfo = new UserRegistrationInfo();
            // Built here with a null argument instead of being injected, so the connectivity check
            // cannot be replaced through the constructor.
            _networkConnection = new NetworkConnectionService(null);
            this.InitializeCommands();
            this.SubscribeEvents();
        }

        private void InitializeCommands()
        {
            this.ItsShowProxyCommand = new DelegateCommand(this.ShowProxy);
            this.ItsCancelProxyCommand = new DelegateCommand(this.CancelProxy);
            this.ItsSaveProxyCommand = new DelegateCommand(this.SaveProxy);
            this.ItsQuitCommand = new DelegateCommand(this.DoCancelLicenseRegistration);
            this.ItsShowLicenseSettingsCommand = new DelegateCommand(this.DoShowLicenseSettingsDialog);
            this.ItsShowLoginSettingsCommand = new DelegateCommand(this.DoShowLoginSettingsDialog);
        }

        private void SubscribeEvents()
        {
            // AttemptLoginAsync publishes this same event on success, so a login made here also
            // reaches UpdateUser through the aggregator.
            this._eventAggregator.GetEvent<RefreshUserEvent>().Subscribe(this.UpdateUser);
        }

        private void UpdateUser(User user)
        {
            this._user = user;
        }

        #endregion

        #region Methods


        /// <summary>
        /// Cancels login or license form-based registration.
        /// </summary>
        private void DoCancelLicenseRegistration()
        {
            // && binds tighter than ||, so this reads as (user is authenticated) or (license
            // activation succeeded); in either case no cancel is published.
            var user = this._user;
            if (user != null && this._user.ItsAuthenticatedFlag || this._loginSuccess)
            {
                // Clears the activation result so a later quit without a new success falls through
                // and publishes the cancel.
                this._loginSuccess = false;
                return;
            }
            // Any other case publishes the cancel with a null payload.
            this._eventAggregator.GetEvent<CancelRegistrationEvent>().Publish(null);
        }

        private void ShowProxy()
        {
            // The returned proxy is discarded; the call is made before the service's address, port
            // and credentials are read below.
            var _ = _proxyConfigurationService.Value.ConfigureProxy();
            ItsProxyHttp = _proxyConfigurationService.Value.ItsProxyHttp;
            ItsProxyPort = _proxyConfigurationService.Value.ItsProxyPort;
            ItsProxyUser = _proxyConfigurationService.Value.ItsCredentials.ItsUser;
            ItsProxyPass = _proxyConfigurationService.Value.ItsCredentials.ItsPass;

            // Opens the proxy panel only after its fields hold the service's current values.
            this.ItsShowProxySettingsFlag = true;
        }

        private void CancelProxy()
        {
            this.ItsShowProxySettingsFlag = false;
            this.ItsErrorFlag = false;
        }

        private void SaveProxy()
        {
            var configService = _proxyConfigurationService.Value;
            var addr = this.ItsProxyHttp;
            var port = this.ItsProxyPort;
            var user = this.ItsProxyUser;
            var pass = this.ItsProxyPass;
            // Order matters: the values are saved first, then broadcast, then CancelProxy hides
            // the panel and clears the error flag.
            configService.Save(addr, port, user, pass);
            this.CleanUpProxyString();
            this.CancelProxy();
        }

        /// <summary>
        /// Puts together a proxy string from it's user changeable fields and broadcasts it
        /// </summary>
        internal void CleanUpProxyString()
        {
            // When no proxy address is set, the empty string is what gets published.
            var proxyString = string.Empty;

            if (!string.IsNullOrEmpty(this.ItsProxyHttp))
            {
                //Some proxy stuff has changed
                var userString = string.Empty;
                // Credentials are included only when both user and password are non-empty; a user
                // with no password gives just the host.
                if (!string.IsNullOrEmpty(this.ItsProxyUser))
                {
                    if (!string.IsNullOrEmpty(this.ItsProxyPass))
                        userString = $"{this.ItsProxyUser}:{this.ItsProxyPass}";
                }
                var hostString = $"{this.ItsProxyHttp}:{this.ItsProxyPort}";
                proxyString = !string.IsNullOrEmpty(userString) ? $"{userString}@{hostString}" : hostString;
            }

            this._eventAggregator.GetEvent<ProxySettingsAvailableEvent>().Publish(proxyString);
        }

        /// <summary>
        /// Submits the user specified license key and account info to RalnoVan for verification.
        /// </summary>
        public async Task<bool> AttemptLicenseActivationAsync(string licenseKey, string name, string email)
        {
            // Only the flags this path can set are cleared before the attempt.
            this.ItsNetworkErrorFlag = false;
            this.ItsLicenseCredentialsErrorFlag = false;
            this.ItsLicenseExpirationErrorFlag = false;

            // The same registration object is reused across attempts, so each call overwrites all
            // three fields before sending.
            this._userRegistrationInfo.ItsProductKey = licenseKey;
            this._userRegistrationInfo.ItsUserName = name;
            this._userRegistrationInfo.ItsUserEmailAddress = email;

            // When offline, the method returns false without calling the license service and
            // leaves _loginSuccess as it was.
            if (!_networkConnection.IsInternetConnectionAvailable())
            {
                this.ItsNetworkErrorFlag = true;
                return false;
            }

            var response = await this._licenseService.Register(this._userRegistrationInfo);

            // Only a Success response counts; every other response value sets the credentials
            // error flag below.
            _loginSuccess = response.ItsResponse == LicenseResponseEnum.Success;

            if (_loginSuccess)
            {
                // A successful registration can still be refused when the returned license does
                // not allow the app to run; that case is reported as expiration and _loginSuccess
                // is set back to false.
                if (!IsEntitledToRun(response.ItsLicense))
                {
                    _loginSuccess = false;
                    this.ItsLicenseExpirationErrorFlag = true;
                }
                else
                {
                    // The license is broadcast only when registration succeeded and the license
                    // allows running.
                    this._eventAggregator.GetEvent<LicenseUpdatedEvent>().Publish(response.ItsLicense);
                }
            }
            else
            {
                this.ItsLicenseCredentialsErrorFlag = true;
            }

            return _loginSuccess;
        }

        private bool IsEntitledToRun(RalnoVan.LicenseModule.Models.License license)
        {
            // A missing license never allows running.
            if (license == null)
                return false;

            // Only the MetaCare and MetaCareTrial types are checked further; every other type is
            // allowed. An entitled license breaks out to the final return true; otherwise the
            // trial days decide, so 0 days gives false and 3 gives true.
            switch (license.ItsLicenseType)
            {
                case RalnoVan.LicenseModule.Models.License.LicenseTypeEnum.MetaCare:
                case RalnoVan.LicenseModule.Models.License.LicenseTypeEnum.MetaCareTrial:
                {
                    if (license.IsMetaCareEntitled())
                        break;
                    else
                        return license.ItsTrialDaysRemaining > 0;
                }
                default:
                    return true;
            }

            return true;
        }

        /// <summary>
        /// Submits the user specified e-mail and password for authentication.
        /// </summary>
        public virtual async Task<bool> AttemptLoginAsync(SecureString securePassword)
        {
            // ItsVerifyingFlag = true also clears ItsErrorFlag, so every error indicator starts
            // cleared for this attempt.
            this.ItsNetworkErrorFlag = false;
            this.ItsLoginCredentialsErrorFlag = false;
            this.ItsNoSubscriptionErrorFlag = false;
            this.ItsVerifyingFlag = true;

            // The result replaces _user even when authentication fails, so a failed login also
            // drops the earlier user.
            this._user = await this.RetryOnBadProxyAsync(this.ItsEmail, securePassword);

            this.ItsVerifyingFlag = false;

            if (!this._user.ItsAuthenticatedFlag)
            {
                // The service's network flag picks which indicator to raise, and the message on
                // the next line uses the same test.
                if(this._authenticationService.ItsNetworkConnectionErrorFlag)
                    this.ItsNetworkErrorFlag = true;
                else
                    this.ItsLoginCredentialsErrorFlag = true;

                this.ItsErrorMessage = this._authenticationService.ItsNetworkConnectionErrorFlag ? "Network Error" : "Incorrect username/password.";
                Trace.TraceInformation(this.ItsErrorMessage);
                this.ItsErrorFlag = true;
                return false;
            }
            else
            {
                // EntitledToRun sets ItsErrorMessage and ItsErrorFlag itself when the user is not
                // subscribed.
                var isEntitled = this.EntitledToRun(this._user);

                if (!isEntitled)
                {
                    this.ItsNoSubscriptionErrorFlag = true;
                    Trace.TraceError("User is signed in but not subscribed.");
                }

                // Only an entitled user is broadcast; an authenticated user without a subscription
                // returns false with nothing published.
                if(isEntitled)
                    this._eventAggregator.GetEvent<RefreshUserEvent>().Publish(this._user);

                return isEntitled;
            }
        }

        /// <summary>
        /// Defines whether the user is authorized to run the app.
        /// </summary>
        protected bool EntitledToRun(User user)
        {
            // A subscription here short-circuits to true without touching any error state.
            var subscribed = user.IsAuthorizedForProduct(false);

            if (subscribed)
                return true;
            else
            {
                Trace.TraceError("User is authenticated but not authorized for any product subscription.", this._authenticationService.ItsTokenRepository.ReadToken());
                this.ItsErrorMessage = "Subscription Not Found";
                this.ItsErrorFlag = true;
                return false;
            }
        }

        protected async Task<User> RetryOnBadProxyAsync([NotNull]string email, [NotNull]SecureString securePassword)
        {
            // First attempt uses whatever proxy the service configures, which may be null.
            var proxy = _proxyConfigurationService.Value.ConfigureProxy();

            var user = await this._authenticationService.Authenticate(this.ItsEmail, securePassword, proxy);

            //If this (or any) user request fails,
            //we'll retry with no (or null) proxy to eliminate proxies as the problem
            var noNetworkErrorWithoutProxy = !this._authenticationService.ItsNetworkConnectionErrorFlag && proxy == null;

            // The first result is kept when it is authenticated, or when it was already made
            // without a proxy and had no network error. In every other case a second attempt is
            // made with a null proxy: a configured proxy that failed for any reason, or no proxy
            // with a network error.
            if (user.ItsAuthenticatedFlag || noNetworkErrorWithoutProxy)
                return user;

            return await this._authenticationService.Authenticate(this.ItsEmail, securePassword, null);
        }

        /// <summary>
        /// Switches the screen to the license form and clears the login, license and network error
        /// flags so neither form shows the other's errors.
        /// </summary>
        private void DoShowLicenseSettingsDialog()
        {
            this.ItsShowLicenseSettingsFlag = true;
            this.ItsLoginCredentialsErrorFlag = false;
            this.ItsLicenseCredentialsErrorFlag = false;
            this.ItsNetworkErrorFlag = false;
        }

        /// <summary>
        /// Switches back to the login form, clearing the same three error flags as the license
        /// switch.
        /// </summary>
        private void DoShowLoginSettingsDialog()
        {
            this.ItsShowLicenseSettingsFlag = false;
            this.ItsLoginCredentialsErrorFlag = false;
            this.ItsLicenseCredentialsErrorFlag = false;
            this.ItsNetworkErrorFlag = false;
        }

        #endregion

    }
}
