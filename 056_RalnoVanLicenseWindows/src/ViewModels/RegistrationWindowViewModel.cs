/*
 * Backs a license registration window. The constructor loads the current license from the license
 * service, fills in the user's registration details, works out the displayed MetaCare expiration
 * date and the first notification, and then wires up the commands the view binds to. Registering
 * runs RunRegistration on a background task. That method starts a thread running
 * CheckForValidLicense and polls a shared finished flag until it is set or until Register cancels
 * the token after 30 seconds. Every notification goes through PostNotification, and each change of
 * notification text rebuilds the renewal link. _itsCanRegisterFlag gates the register command, and
 * its changes reach the UI through the application dispatcher.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq.Expressions;
using RalnoVan.Infrastructure.Events;
using System.Threading.Tasks;
using System.Windows.Input;
using RalnoVan.LicenseModule.Models;
using System.Windows;
using System.Windows.Threading;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.LicenseModule.Models.AuthorizationContext;
using System.Threading;
using RalnoVan.Infrastructure.DispatcherContext;

namespace RalnoVan.License.Windows.ViewModels
{
    using License = global::RalnoVan.LicenseModule.Models.License;

    public class RegistrationWindowViewModel : NotificationObject
    {
        /// <summary>
        /// Register cancels the polling loop after 30 000 ms; at a 100 ms poll, RunRegistration
        /// checks the finished flag about 300 times before giving up.
        /// </summary>
        private const int RegistrationTimeoutMilliseconds = 30000;
        private const int RegistrationPollMilliseconds = 100;

        private bool _itsAttemptingRegistrationFlag;
        private string _itsBuyButtonText = Properties.Resources.BuyNowLabel;
        /// <summary>
        /// Copied to the clipboard by the trial-key command; stays null if Initialize throws before
        /// it is set.
        /// </summary>
        private string _itsCachedKeyText;
        private readonly IEventAggregator _itsEventAggregator;
        private readonly ILicenseService _itsLicenseService;
        private string _itsNotificationText;
        private bool _itsCanRegisterFlag;
        /// <summary>
        /// Written by CheckForValidLicense and read by RunRegistration's polling loop on a
        /// different thread; RunRegistration resets it at the start of each run.
        /// </summary>
        private bool _itsRegistrationFinishedFlag;
        private bool _itsRegistrationCompletedFlag;
        /// <summary>
        /// Assigned only as the last step of Initialize's try block, so any earlier exception
        /// leaves it null.
        /// </summary>
        private LicenseResponse _itsLicenseResponse;
        private string _itsNotificationLinkText;
        private Uri _itsNotificationUri;
        private readonly ILicenseValidator? _myItsLicenseValidator;
        private readonly INetworkConnectionService _myItsNetworkConnectionService;
        /// <summary>
        /// Result of the suspect-key check; when non-null after a failed attempt, the notification
        /// takes its message and link instead of the response code's message.
        /// </summary>
        internal LicenseVerificationResult? verificationResult;
        /// <summary>
        /// Picks which timeout message RunRegistration posts: the proxy failure message when true,
        /// the internet-access message otherwise.
        /// </summary>
        private bool _itsProxySettingsPersisted;
        private ApplicationRegistrationInfo _itsApplicationRegistrationInfo;
        private ICommand _itsBuyCommand;
        private ICommand _itsRequestATrialKeyCommand;
        private ICommand _itsClearNotificationCommand;
        private bool _itsEntitlementExpiredFlag;
        private ICommand _itsQuitCommand;
        private Microsoft.Practices.Prism.Commands.DelegateCommand _itsRegisterCommand;
        private UserRegistrationInfo _itsUserRegistrationInfo;
        private string _itsMetaCareExpirationDate;

        /// <summary>
        /// True when no license response was cached, or when the current entitlement is Trial,
        /// Expired or Inactive.
        /// </summary>
        public bool ItsDisplayBuyButtonFlag =>
            _itsLicenseResponse is null ||
            _itsLicenseResponse.GetCurrentEntitlement().GetLicenseType() is License.LicenseTypeEnum.Trial or License.LicenseTypeEnum.Expired or License.LicenseTypeEnum.Inactive;

        /// <summary>
        /// Uses the same three license types as the buy button, and also needs a non-empty
        /// entitlement key.
        /// </summary>
        public bool ItsDisplayDeactivateButtonFlag =>
            ((_itsLicenseResponse.GetCurrentEntitlement().GetLicenseType() is License.LicenseTypeEnum.Trial
              || _itsLicenseResponse.GetCurrentEntitlement().GetLicenseType() is License.LicenseTypeEnum.Expired
              || _itsLicenseResponse.GetCurrentEntitlement().GetLicenseType() is License.LicenseTypeEnum.Inactive)
             && (!string.IsNullOrEmpty(_itsLicenseResponse.GetCurrentEntitlement().EntitlementKey)));

        public bool ItsCanRequestATrialKeyFlag =>
            LicenseCommonLogic.CanRequestTrialKey(_itsLicenseResponse, ItsApplicationRegistrationInfo.AppKeyId);

        public bool ItsDisplayCachedKeyFlag
        {
            get
            {
                // Only a Valid or Denied entitlement shows the cached key; with no cached response
                // the result is false.
                if (_itsLicenseResponse is not null
                    && (_itsLicenseResponse.GetCurrentEntitlement().GetLicenseType() is License.LicenseTypeEnum.Valid
                        or License.LicenseTypeEnum.Denied))
                    return true;

                return false;
            }
        }

        public ApplicationRegistrationInfo ItsApplicationRegistrationInfo
        {
            get => _itsApplicationRegistrationInfo;
            set => _itsApplicationRegistrationInfo = value;
        }

        public bool ItsAttemptingRegistrationFlag
        {
            get => _itsAttemptingRegistrationFlag;
            set
            {
                // The equality guard keeps bindings from being notified when the value has not
                // changed.
                if (value == _itsAttemptingRegistrationFlag) return;
                _itsAttemptingRegistrationFlag = value;
                RaisePropertyChanged(() => ItsAttemptingRegistrationFlag);
            }
        }

        public string ItsBuyButtonText
        {
            get => _itsBuyButtonText;
            set
            {
                // There is no equality check here, so every set raises a change, even with the
                // same text.
                _itsBuyButtonText = value;
                RaisePropertyChanged(() => ItsBuyButtonText);
            }
        }

        public ICommand ItsBuyCommand
        {
            get => _itsBuyCommand;
            set => _itsBuyCommand = value;
        }

        public ICommand ItsRequestATrialKeyCommand
        {
            get => _itsRequestATrialKeyCommand;
            set => _itsRequestATrialKeyCommand = value;
        }

        public ICommand ItsClearNotificationCommand
        {
            get => _itsClearNotificationCommand;
            set => _itsClearNotificationCommand = value;
        }

        public bool ItsEntitlementExpiredFlag
        {
            get => _itsEntitlementExpiredFlag;
            set => _itsEntitlementExpiredFlag = value;
        }

        public string ItsNotificationText
        {
            get => _itsNotificationText;
            set
            {
                // Equal text returns early, so the link is not rebuilt either.
                if (value == _itsNotificationText) return;
                _itsNotificationText = value;
                // Runs after the assignment because UpdateNotificationLink compares against the
                // new text.
                UpdateNotificationLink();
                RaisePropertyChanged(() => ItsNotificationText);
            }
        }

        public string ItsNotificationLinkText
        {
            get
            {
                // with no link text of its own, the link shows its address
                if (string.IsNullOrEmpty(_itsNotificationLinkText) && ItsNotificationUri != null)
                {
                    return ItsNotificationUri.ToString();
                }

                return _itsNotificationLinkText;
            }
            set
            {
                _itsNotificationLinkText = value;
                RaisePropertyChanged(() => ItsNotificationLinkText);
            }
        }

        public Uri ItsNotificationUri
        {
            get => _itsNotificationUri;
            set
            {
                _itsNotificationUri = value;
                RaisePropertyChanged(() => ItsNotificationUri);
            }
        }

        public ICommand ItsQuitCommand
        {
            get => _itsQuitCommand;
            set => _itsQuitCommand = value;
        }

        public Microsoft.Practices.Prism.Commands.DelegateCommand ItsRegisterCommand
        {
            get => _itsRegisterCommand;
            set => _itsRegisterCommand = value;
        }

        public bool ItsRegistrationCompletedFlag
        {
            get => _itsRegistrationCompletedFlag;
            set
            {
                if (value == _itsRegistrationCompletedFlag) return;
                _itsRegistrationCompletedFlag = value;
                RaisePropertyChanged(() => ItsRegistrationCompletedFlag);
            }
        }

        public UserRegistrationInfo ItsUserRegistrationInfo
        {
            get => _itsUserRegistrationInfo;
            set => _itsUserRegistrationInfo = value;
        }

        public string ItsMetaCareExpirationDate
        {
            get => _itsMetaCareExpirationDate;
            private set => _itsMetaCareExpirationDate = value; // not sure I need a change event
        }
        
        /// <summary>
        /// Order matters: Initialize reads the services, the expired flag and
        /// ItsApplicationRegistrationInfo, so these are assigned before it runs; commands are
        /// created only afterwards.
        /// </summary>
        public RegistrationWindowViewModel(IEventAggregator eventAggregator,
            ApplicationRegistrationInfo applicationRegistrationInfo,
            ILicenseService licenseService, 
            INetworkConnectionService networkConnectionService, bool entitlementExpiredFlag = false,
            ILicenseValidator? licenseValidator = null)
        {
            this.ItsEntitlementExpiredFlag = entitlementExpiredFlag;

            _itsEventAggregator = eventAggregator;
            _itsLicenseService = licenseService;

            ItsApplicationRegistrationInfo = applicationRegistrationInfo;

            _myItsLicenseValidator = licenseValidator;
            _myItsNetworkConnectionService = networkConnectionService;

            Initialize();

            InitializeCommands();

            ListenForProxySettingsChanges();
        }

        /// <summary>
        /// Boring subscription to the proxy settings changing
        /// </summary>
        private void ListenForProxySettingsChanges()
        {
            _itsEventAggregator.GetEvent<ProxySettingsAvailableEvent>().Subscribe(OnProxySettingsChanged);
        }

        private void OnProxySettingsChanged(string? censoredAddressString)
        {
            // A null or empty address marks the proxy settings as not persisted.
            _itsProxySettingsPersisted = !string.IsNullOrEmpty(censoredAddressString);
        }
        
        /// <summary>
        /// Any exception is traced and swallowed, so the window still opens, with the cached
        /// response, cached key and possibly the notification left unset.
        /// </summary>
        private void Initialize()
        {
            ItsUserRegistrationInfo = new UserRegistrationInfo();

            try
            {
                var licenseResponse = _itsLicenseService.GetCurrentLicense();

                var currentLicense = licenseResponse.GetCurrentEntitlement();

                // Fills the fresh object from saved data first; the next step may replace it with
                // details built from the license.
                ApplicationRegistrationHandler.LoadRegistrationInfo(ItsUserRegistrationInfo);

                // When the license yields registration details, they replace the loaded ones and
                // are saved back through SaveRegistrationInfo.
                UpdateUserRegistrationInformationFromMetaKey(currentLicense);

                UpdateMetaCareExpirationDate(currentLicense, ItsUserRegistrationInfo);

                UpdateNotification(currentLicense);

                _itsCachedKeyText = ItsApplicationRegistrationInfo.GetCachedKey().ToString();

                // cache the outcome
                _itsLicenseResponse = licenseResponse;
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }
        }

        private void UpdateUserRegistrationInformationFromMetaKey(License license)
        {
            UserRegistrationInfo? savedRegistrationInformation = UserRegistrationInfo.CreateUserRegistrationInformationFromLicense(license);
            
            if (savedRegistrationInformation != null)
            {
                ItsUserRegistrationInfo = savedRegistrationInformation;

                ApplicationRegistrationHandler.SaveRegistrationInfo(ItsUserRegistrationInfo, false);
            }
        }

        private void UpdateNotification(License currentLicense)
        {
            // With the expired flag set, the expired message becomes the prefix of whatever
            // notification follows.
            string message = ItsEntitlementExpiredFlag ? Properties.Resources.EntitlementExpiredMessage : null;

            License.LicenseTypeEnum licenseType = currentLicense.GetLicenseType();

            // For a None license, a notice is posted only when a trial is available, together with
            // an InvalidRegistrationEvent carrying NoLicense; otherwise nothing is posted and the
            // expired message is dropped.
            if (licenseType == License.LicenseTypeEnum.None)
            {
                if (ItsApplicationRegistrationInfo.TrialAvailable)
                {
                    PostNotification(LicenseCommonLogic.GetTrialAvailableMessage(message));

                    _itsEventAggregator.GetEvent<InvalidRegistrationEvent>().Fire(LicenseResponseEnum.NoLicense.ToString());
                }
                return;
            }

            // string.Concat treats null as empty, so without the expired flag only the trial
            // status shows; any other license type posts just the prefix, which may be null.
            if (licenseType == License.LicenseTypeEnum.Trial)
                PostNotification(string.Concat(message, LicenseCommonLogic.GetTrialStatusMessage(currentLicense)));
            else
                PostNotification(message);
        }

        private void UpdateMetaCareExpirationDate(License currentLicense, UserRegistrationInfo userRegistrationInfo)
        {
            string licenseKey = userRegistrationInfo.GetLicenseKey();

            bool licenseIsNotValid = currentLicense.GetLicenseType() != License.LicenseTypeEnum.Valid;

            bool releaseDateIsMissing = ItsApplicationRegistrationInfo.ReleaseDate == null;

            // Null unless the key is non-empty, the license is Valid and ReleaseDate is set; for
            // example, a Trial license with a key still gives null.
            ItsMetaCareExpirationDate = string.IsNullOrEmpty(licenseKey) || licenseIsNotValid || releaseDateIsMissing
                ? null
                : currentLicense.MetaCareExpiration.ToString(Properties.Resources.ExpirationDateFormat, CultureInfo.CurrentCulture);
        }

        private void InitializeCommands()
        {
            this.ItsQuitCommand = new Command(CancelRegistration);
            // The trial-key command only copies the cached key to the clipboard.
            this.ItsRequestATrialKeyCommand = new Command(CopyCachedKey);
            this.ItsBuyCommand = new Command(Buy);
            this.ItsRegisterCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(Register, CanRegister);
            this.ItsClearNotificationCommand = new Command(ClearNotification);

            // Both flags already start false, so the setters' equality guards raise no change
            // events here.
            ItsRegistrationCompletedFlag = false;
            ItsAttemptingRegistrationFlag = false;
            _itsCanRegisterFlag = true;
        }

        private bool CanRegister()
        {
            return _itsCanRegisterFlag;
        }

        /// <summary>
        /// Hands RunRegistration to a thread-pool task through CancelContext, then waits the full
        /// 30 seconds before cancelling. The wait is not cut short when registration finishes
        /// early, so the final Cancel then finds the loop already exited.
        /// </summary>
        private async void Register()
        {
            var context = new CancelContext();
            context.viewModel = this;
            context.cancellationSource = new CancellationTokenSource();

            // The returned Task is not awaited or kept.
            Task.Factory.StartNew(context.Cancel);

            await Task.Delay(RegistrationTimeoutMilliseconds);

            context.cancellationSource.Cancel();
        }

        private void RunRegistration(CancellationToken cancellationToken)
        {
            // Reset before the worker starts, so a true value left from an earlier run cannot end
            // the loop at once.
            _itsRegistrationFinishedFlag = false;

            Thread registrationThread = new Thread(CheckForValidLicense);
            registrationThread.Start();

            while (!_itsRegistrationFinishedFlag && !cancellationToken.IsCancellationRequested)
            {
                Thread.Sleep(RegistrationPollMilliseconds);
            }

            // A finished attempt has already posted its notification and restored the command
            // state in CheckForValidLicense.
            if (_itsRegistrationFinishedFlag)
                return;

            // Reached only on timeout: the worker thread is interrupted and aborted, registering
            // is enabled again, and a timeout message is posted.
            registrationThread.Interrupt();
            registrationThread.Abort();

            _itsCanRegisterFlag = true;
            RaiseRegisterCanExecuteChanged();

            // PostNotification may still replace this with InternetAccessOrMetaKeyRequired when
            // the network is unavailable, and it fires InvalidRegistrationEvent either way.
            PostNotification(_itsProxySettingsPersisted
                ? LicenseResponseEnum.ProxyConnectionFailed
                : LicenseResponseEnum.InternetAccessOrMetaKeyRequired);

            ItsAttemptingRegistrationFlag = false;
        }

        /// <summary>
        /// Started as a thread's entry point; because it is async void, that thread's method
        /// returns at the first incomplete await and the rest runs as a continuation.
        /// </summary>
        private async void CheckForValidLicense()
        {
            ItsAttemptingRegistrationFlag = true;

            _itsCanRegisterFlag = false;
            // Register is disabled for the whole attempt; the dispatcher call is needed because
            // this runs off the UI thread.
            RaiseRegisterCanExecuteChanged();

            LicenseResponse licenseResponse = await _itsLicenseService.AttemptRegistrationAsync(this.ItsUserRegistrationInfo);

            // Only a Valid response completes registration; any other code enables Register again
            // for a retry.
            if (licenseResponse.ResponseCode == LicenseResponseEnum.Valid)
            {
                ItsRegistrationCompletedFlag = true;
            }
            else
            {
                _itsCanRegisterFlag = true;
                RaiseRegisterCanExecuteChanged();
            }

            if (_myItsLicenseValidator is not null)
            {
                verificationResult = _myItsLicenseValidator.CheckForSuspectLicenseKey(ItsUserRegistrationInfo);
            }

            // Example: a failed response with a non-null verification result posts
            // EntitlementSuspected, while a Valid response posts Valid even when the check
            // returned a result.
            if (!ItsRegistrationCompletedFlag && verificationResult is not null)
            {
                PostNotification(LicenseResponseEnum.EntitlementSuspected);
            }
            else
            {
                PostNotification(licenseResponse.ResponseCode);
            }

            ItsAttemptingRegistrationFlag = false;
            // Set last, so the polling loop sees the attempt as finished only after the
            // notification and flags are in place.
            _itsRegistrationFinishedFlag = true;
        }

        private void RaiseRegisterCanExecuteChanged()
        {
            // Queues UpdateRegisterCommand on the UI dispatcher, because callers run on worker
            // threads; the command then asks CanRegister again.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(UpdateRegisterCommand));
        }
        
        /// <summary>
        ///     Post a notification to the end user.
        /// </summary>
        public void PostNotification(string message)
        {
            ItsNotificationText = message;
        }

        public void PostNotification(LicenseResponseEnum response)
        {
            // For any non-valid response with the network down, the response is replaced by
            // InternetAccessOrMetaKeyRequired before InvalidRegistrationEvent fires with its name.
            // For example, EntitlementSuspected then falls to the generic message below.
            if (response != LicenseResponseEnum.Valid)
            {
                if (!_myItsNetworkConnectionService.GetNetworkAvailability())
                {
                    response = LicenseResponseEnum.InternetAccessOrMetaKeyRequired;
                }

                _itsEventAggregator.GetEvent<InvalidRegistrationEvent>().Fire(response.ToString());
            }

            if (response == LicenseResponseEnum.EntitlementSuspected)
            {
                // Setting the text first clears the link through UpdateNotificationLink; the next
                // two lines then fill in the validator's link.
                ItsNotificationText = verificationResult.Message;
                ItsNotificationLinkText = verificationResult.LinkText;
                ItsNotificationUri = verificationResult.LinkUri;
            }
            else
            {
                ItsNotificationText = LicenseCommonLogic.GetRegistrationMessageFromResponse(response);
            }
        }

        private void Buy()
        {
            LicenseCommonLogic.OpenPurchasePage(ItsApplicationRegistrationInfo.AppKeyId);
        }

        private void CopyCachedKey()
        {
            Clipboard.SetText(_itsCachedKeyText);
        }

        private void CancelRegistration()
        {
            // Checks the original response from the service, not the cached one.
            LicenseResponse license = _itsLicenseService.GetOriginalLicenseResponse();

            // When the original entitlement is None, the service gets this view model's cached
            // response back and LicenseUpdatedEvent fires; CancelRegistrationEvent fires in every
            // case.
            if (license.GetCurrentEntitlement().GetLicenseType() == License.LicenseTypeEnum.None)
            {
                _itsLicenseService.SetCurrentLicense(_itsLicenseResponse);
                
                _itsEventAggregator.GetEvent<LicenseUpdatedEvent>().Fire(license.GetCurrentEntitlement());
            }

            _itsEventAggregator.GetEvent<CancelRegistrationEvent>().Fire(license.GetCurrentEntitlement());
        }

        private void ClearNotification()
        {
            // A null literal binds to the string overload, because the enum overload cannot take
            // null; the text is cleared, and so is the link.
            PostNotification(null);
        }

        private void UpdateNotificationLink()
        {
            // Always cleared first, so any notification that fails the checks below ends up with
            // no link.
            ItsNotificationUri = null;
            ItsNotificationLinkText = null;

            // Example: with the expired flag set and a non-trial license, the text equals the
            // expired message exactly and no link is built; for a Trial license, the status text
            // appended to it makes the strings differ, so the link is built.
            if (string.Equals(Properties.Resources.EntitlementExpiredMessage, ItsNotificationText))
                return;

            if (!ItsEntitlementExpiredFlag)
                return;

            string licenseKey = ItsUserRegistrationInfo.GetLicenseKey();

            // RenewalUrl is used as a format string, with the license key as argument {0}.
            ItsNotificationUri = new Uri(string.Format(ItsApplicationRegistrationInfo.Urls.RenewalUrl, licenseKey));

            ItsNotificationLinkText = ItsApplicationRegistrationInfo.RenewalLinkText;
        }

        private void UpdateRegisterCommand()
        {
            ItsRegisterCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Carries the view model and token source so the task can start a parameterless method;
        /// despite its name, Cancel runs the registration loop with the token.
        /// </summary>
        internal sealed class CancelContext
        {
            public RegistrationWindowViewModel viewModel;

            public CancellationTokenSource cancellationSource;

            internal void Cancel()
            {
                viewModel.RunRegistration(cancellationSource.Token);
            }
        }
    }
}
