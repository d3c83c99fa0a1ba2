using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Security;
using System.Threading.Tasks;

namespace RalnoVan.Provisioning.ViewModels
{
    /// <summary>
    /// User Authentication Module
    /// </summary>
    public partial class BaseAuthViewModel<T> : NotificationObject where T : User, new()
    {
        #region Imports
        [Import]
        protected Lazy<IProxyConfigurationService> _proxyConfigurationService;
        #endregion

        #region Fields
        /// <summary>
        /// The authentication service.
        /// </summary>
        protected readonly AuthenticationService<T> _authenticationService;

        /// <summary>
        /// The error flag.
        /// </summary>
        private bool _errorFlag;

        /// <summary>
        /// The network error flag.
        /// </summary>
        private bool _networkErrorFlag;

        private bool _credentialsErrorFlag;

        private bool _noSubscriptionErrorFlag;

        /// <summary>
        /// The error message.
        /// </summary>
        private string _errorMessage;

        /// <summary>
        /// The proxy HTTP string.
        /// </summary>
        private string _proxyHttp;

        /// <summary>
        /// The proxy port string.
        /// </summary>
        private string _proxyPort;

        /// <summary>
        /// The proxy username string.
        /// </summary>
        private string _proxyUser;

        /// <summary>
        /// The proxy password string.
        /// </summary>
        private string _proxyPass;

        /// <summary>
        /// The verify flag.
        /// </summary>
        private bool _verifyingFlag;
        #endregion

        #region Properties

        /// <summary>
        /// Email Address.
        /// </summary>
        public string ItsEmail { get; }

        /// <summary>
        /// Error Message flag.
        /// </summary>
        public bool ItsErrorFlag
        {
            get => _errorFlag;

            set
            {
                _errorFlag = value;
                RaisePropertyChanged(() => ItsErrorFlag);
            }
        }

        /// <summary>
        /// Network Error Message flag.
        /// </summary>
        public bool ItsNetworkErrorFlag
        {
            get => _networkErrorFlag;

            set
            {
                _networkErrorFlag = value;
                RaisePropertyChanged(() => ItsNetworkErrorFlag);
            }
        }

        public bool ItsCredentialsErrorFlag
        {
            get => _credentialsErrorFlag;
            set
            {
                _credentialsErrorFlag = value;
                RaisePropertyChanged(() => ItsCredentialsErrorFlag);
            }
        }

        public bool ItsNoSubscriptionErrorFlag
        {
            get => _noSubscriptionErrorFlag;
            set
            {
                _noSubscriptionErrorFlag = value;
                RaisePropertyChanged(() => ItsNoSubscriptionErrorFlag);
            }
        }

        /// <summary>
        /// Error Message.
        /// </summary>
        public string ItsErrorMessage
        {
            get => _errorMessage;

            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ItsErrorMessage);
            }
        }

        /// <summary>
        /// Verifying flag.
        /// </summary>
        public bool ItsVerifyingFlag
        {
            get => _verifyingFlag;
            private set => _verifyingFlag = value;
        }

        /// <summary>
        /// Show proxy command.
        /// </summary>
        public DelegateCommand ItsShowProxyCommand { get; protected set; }

        /// <summary>
        /// Save proxy command.
        /// </summary>
        public DelegateCommand ItsSaveProxyCommand { get; protected set; }

        /// <summary>
        /// Cancel proxy command.
        /// </summary>
        public DelegateCommand ItsCancelProxyCommand { get; protected set; }

        /// <summary>
        /// Proxy HTTP string.
        /// </summary>
        public string ItsProxyHttp
        {
            get => _proxyHttp;
            set
            {
                _proxyHttp = value;
                RaisePropertyChanged(() => ItsProxyHttp);
            }
        }

        /// <summary>
        /// Proxy port string.
        /// </summary>
        public string ItsProxyPort
        {
            get => _proxyPort;
            set
            {
                _proxyPort = value;
                RaisePropertyChanged(() => ItsProxyPort);
            }
        }

        /// <summary>
        /// Proxy username string.
        /// </summary>
        public string ItsProxyUser
        {
            get => _proxyUser;
            set
            {
                _proxyUser = value;
                RaisePropertyChanged(() => ItsProxyUser);
            }
        }

        /// <summary>
        /// Proxy password string.
        /// </summary>
        public string ItsProxyPass
        {
            get => _proxyPass;
            set
            {
                _proxyPass = value;
                RaisePropertyChanged(() => ItsProxyPass);
            }
        }

        /// <summary>
        /// The flag to indicate if Trial is still remaining.
        /// </summary>
        public bool ItsTrialRemainingFlag
        {
            // Trial status is stored on the authentication service, not in this view model.
            // Setting it changes the service's value and then notifies the view.
            get => _authenticationService.ItsUserTrialRemainingFlag;
            set
            {
                _authenticationService.ItsUserTrialRemainingFlag = value;
                RaisePropertyChanged(() => ItsTrialRemainingFlag);
            }
        }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseAuthViewModel{T}"/> class.
        /// </summary>
        public BaseAuthViewModel([NotNull] AuthenticationService<T> authenticationService, [NotNull] T user)
        {
            // Both arguments are marked NotNull, and the email is copied once here. ItsEmail has
            // no setter, so every login attempt uses the email of the user passed in.
            _authenticationService = authenticationService;
            ItsEmail = user.ItsEmail;
        }

        // Override this method to add additional checks on top of the regular
        // auth checks to verify if the user is entitled to run.
        protected virtual bool EntitledToRun(T user) => true;

        /// <summary>
        /// Logs the user in and updates the error flags and message.
        /// </summary>
        protected async Task<bool> LoginAsync(SecureString password)
        {
            // Clear the specific error flags before the attempt so a failure from an earlier try
            // does not survive a later success or a different kind of failure. ItsErrorFlag and
            // ItsErrorMessage are not reset here.
            ItsNetworkErrorFlag = false;
            ItsCredentialsErrorFlag = false;
            ItsNoSubscriptionErrorFlag = false;
            // This setter raises no change notification, so a bound view sees the value only when
            // it reads the property again.
            ItsVerifyingFlag = true;

            T user = await AuthenticateAsync(password);

            ItsVerifyingFlag = false;

            // An authenticated user can still be refused by EntitledToRun. That path sets only the
            // no-subscription flag and leaves the error message and ItsErrorFlag unchanged.
            if (user.ItsAuthenticatedFlag)
            {
                bool entitled = EntitledToRun(user);
                if (!entitled)
                {
                    ItsNoSubscriptionErrorFlag = true;
                    Trace.TraceError(Messages.le(6352), "<redacted>");
                }
                return entitled;
            }

            // The service's network flag, read after the attempt, decides which error is shown.
            // Any failure without it is reported as bad credentials.
            if (_authenticationService.ItsNetworkConnectionErrorFlag)
            {
                ItsNetworkErrorFlag = true;
            }
            else
            {
                ItsCredentialsErrorFlag = true;
            }

            // Network errors and credential errors each get their own message text.
            ItsErrorMessage = _authenticationService.ItsNetworkConnectionErrorFlag ? Messages.le(6506) : Messages.le(6595);
            ItsErrorFlag = true;
            Trace.TraceInformation(ItsErrorMessage);
            return false;
        }

        /// <summary>
        /// Authenticates the user through the configured proxy and, when that fails,
        /// tries again without a proxy.
        /// </summary>
        protected async Task<T> AuthenticateAsync(SecureString password)
        {
            // The proxy may be null, meaning no proxy is configured. The first attempt then
            // already goes direct.
            var proxy = _proxyConfigurationService.Value.ConfigureProxy();

            T user = await _authenticationService.Authenticate(ItsEmail, password, proxy);

            // A retry happens whenever the first attempt failed and either a network error was
            // reported or a proxy was used. A rejected password sent through a proxy is therefore
            // tried once more without it; only a direct attempt with no network error is final.
            bool noRetry = !_authenticationService.ItsNetworkConnectionErrorFlag && proxy == null;
            if (user.ItsAuthenticatedFlag | noRetry)
            {
                return user;
            }

            // The second attempt goes direct, with no proxy. Its result is returned whether or not
            // it succeeds, so the service's error flags then describe this attempt, not the
            // proxied one.
            return await _authenticationService.Authenticate(ItsEmail, password, null);
        }
    }
}
