/*
 * Runs a license-activation check some time after Initialize, and moves the application into
 * grace-period or expired handling when the check fails. Initialize stores the registration info,
 * resets the current response and grace settings, then starts the check: at once when the
 * check-days argument is zero, otherwise after a delay on a BackgroundWorker. A bad key starts
 * registration; other failures publish the remaining grace days and start network monitoring. When
 * the connection comes back, monitoring stops, an immediate genuine check runs and a
 * grace-period-ended event is published. The activator's LicenseGraceInformation is shared state
 * whose start date is reset whenever connectivity is confirmed.
 */
#pragma warning disable 1591
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.LicenseModule.Common;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Services;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Enums;

namespace RalnoVan.LicenseModule.Models
{
    using INetworkConnectionService = RalnoVan.Infrastructure.Interfaces.INetworkConnectionService;
    /// <summary>
    /// Base class for handling the actual dialog with the customer's input.
    /// </summary>
    public class BaseRegistrationHandler : IRegistrationInputHandler, IDisposable
    {
        /// <summary>
        /// The check-days argument picks the start delay: 1 gives 5 seconds, 2 or more gives 30
        /// seconds, and 0 skips the delay entirely.
        /// </summary>
        private const uint   ShortStartDelayCheckDaysThreshold   = 2;
        private const int    ShortStartDelaySeconds              = 5;
        private const int    StartDelaySeconds                   = 30;
        /// <summary>
        /// Polling intervals passed to the network service: 30 seconds while the grace period runs,
        /// 60 seconds once it has expired.
        /// </summary>
        private const double GracePeriodMonitoringIntervalSeconds = 30.0;
        private const double ExpiredMonitoringIntervalSeconds    = 60.0;

        protected ApplicationRegistrationInfo              _applicationRegistrationInfo;
        private   BackgroundWorker                         _worker;
        protected readonly IEventAggregator                _eventAggregator;
        protected readonly ILicenseService                 _licenseService;
        protected readonly IAppSettingsAccessor            _settingsAccessor;
        /// <summary>
        /// Starts at zero, so unless it is assigned before Initialize the license check runs
        /// immediately and synchronously.
        /// </summary>
        protected          uint                            _checkDaysArg;
        protected          INetworkConnectionService       _networkConnectionService;
        protected readonly RalnoVanLicenseActivator        _ralnoVanLicenseActivator;

        /// <summary>
        /// Rebuilt from the current response on every read; nothing is cached here.
        /// </summary>
        public License ItsCurrentLicense => LicenseHelper.CreateLicenseFromCachedLicenseResponse(ItsCurrentLicenseResponse);

        private LicenseResponse        _itsCurrentLicenseResponse;

        public LicenseResponse ItsCurrentLicenseResponse
        {
            get { return _itsCurrentLicenseResponse; }
            protected set
            {
                _itsCurrentLicenseResponse = value;
            }
        }

        public bool ItsEntitlementExpiredFlag { get; set; } = false;

        /// <summary>
        /// Event subscriptions are made here, while the network connection service is only fetched
        /// in Initialize, so Initialize must run before any monitoring member is used.
        /// </summary>
        protected BaseRegistrationHandler(IEventAggregator ea, IAppSettingsAccessor sa, ILicenseService ls, RalnoVanLicenseActivator ralnoVanLicenseActivator)
        {
            _eventAggregator            = ea;
            _licenseService             = ls;
            _settingsAccessor           = sa;
            _ralnoVanLicenseActivator   = ralnoVanLicenseActivator;
            SubscribeToLicenseEvents();
        }

        private void InitializeLicenseCheck()
        {
            // Resolved here rather than in the constructor; Dispose, the monitoring calls and
            // CacheLicense all rely on it being set.
            _networkConnectionService = AppFactory.GetService<INetworkConnectionService>();
            // Resets to an online genuine response and clears the expired flag before a new check,
            // so results from an earlier run do not carry over.
            ItsCurrentLicenseResponse = new LicenseResponse(LicenseResponseEnum.GENUINE_ONLINE);
            ItsEntitlementExpiredFlag = false;
            // Grace values must be loaded before the check, because CheckLicenseActivation reads
            // LicenseGraceInformation.IsGracePeriodEnabled.
            InitializeGracePeriodValues();
            DoLicenseCheck();
        }

        private void SubscribeToLicenseEvents()
        {
            _eventAggregator.GetEvent<LicenseUpdatedEvent>().Subscribe(CacheLicense);
            _eventAggregator.GetEvent<UserDeactivatedLicenseEvent>().Subscribe(OnUserDeactivatedLicense);
            _eventAggregator.GetEvent<GenuineGracePeriodStartedEvent>().Subscribe(ActivationGracePeriodStartedEventHandler);
            _eventAggregator.GetEvent<GenuineGracePeriodExpiredEvent>().Subscribe(ActivationGracePeriodEndedEventHandler);
        }

        private void OnUserDeactivatedLicense(EventArgs e)
        {
            RefreshRegistrationWindow();
        }

        public void InitializeGracePeriodValues()
        {
            _ralnoVanLicenseActivator.LicenseGraceInformation = ParseGenuineValueCommandArgs();
        }

        /// <summary>
        /// Reads the grace value and the grace length in days from two app-settings keys; derived
        /// classes may supply other values.
        /// </summary>
        protected virtual LicenseGraceInfo ParseGenuineValueCommandArgs() => _settingsAccessor.GetLicenseGraceInformation(
            (uint)AppSettingsKey.GenuineValueActivationGracePeriodValueId,
            (uint)AppSettingsKey.GenuineValueActivationGracePeriodLengthInDaysId);

        ///PLEASE NOTE: This handler is stubbed out for a reason: grace period functionality
        protected virtual void ActivationGracePeriodStartedEventHandler(int remainingDays)
        { }

        ///PLEASE NOTE: This handler is stubbed out for a reason: grace period functionality
        protected virtual void ActivationGracePeriodEndedEventHandler(EventArgs e)
        { }

        /// <summary>
        /// Certain aspects of the registration process require that there already is a license, this is  chance to set this up
        /// </summary>
        public void Initialize(ApplicationRegistrationInfo registrationInfo)
        {
            _applicationRegistrationInfo = registrationInfo;
            // The license service gets the same registration info before the check, since the
            // activation query goes through it.
            _licenseService.RegistrationInfo = registrationInfo;

            this.InitializeLicenseCheck();
        }

        public virtual void StartRegistrationProcess()
        {
            Logger.Info("StartRegistrationProcess is not supported by the base registration handler");
        }

        public virtual void StartRegistrationProcess(ILicenseValidator validator)
        {
            Logger.Info("StartRegistrationProcess with a validator is not supported by the base registration handler");
        }

        /// <summary>
        /// Designed not to launch the window, if it doesn't already exist
        /// </summary>
        protected virtual void RefreshRegistrationWindow()
        {
            Logger.Info("RefreshRegistrationWindow is not supported by the base registration handler");
        }

        /// <summary>
        /// Being async void, Initialize returns before the delayed check runs, and nothing awaits
        /// its outcome.
        /// </summary>
        private async void DoLicenseCheck()
        {
            Logger.Info("{0} DoLicenseCheck", ToString());
            // Example: an argument of 1 is below the threshold of 2, giving 5 seconds; 3 gives 30
            // seconds.
            int startDelaySeconds = _checkDaysArg < ShortStartDelayCheckDaysThreshold ? ShortStartDelaySeconds : StartDelaySeconds;
            // Zero means use the cached license: the check runs on the calling thread with no
            // delay and no worker.
            if (_checkDaysArg == 0)
            {
                Logger.Info("{0} No check because of args '-getcachedlicense'", ToString());
                CheckLicenseActivation();
                return;
            }

            await Task.Delay(TimeSpan.FromSeconds(startDelaySeconds));

            // Each run creates a new worker and replaces the previous reference, so the check
            // itself runs on a thread-pool thread.
            _worker = new BackgroundWorker {WorkerSupportsCancellation = true};
            _worker.DoWork += _worker_DoWork;
            _worker.RunWorkerAsync();
        }

        private void _worker_DoWork(object sender, DoWorkEventArgs e)
        {
            Logger.Info("CheckGenuineValueConnectionThread {0}", ToString());
            CheckLicenseActivation();
        }

        /// <summary>
        /// Queries the activation state, returns early when it is acceptable, and otherwise routes
        /// the failure to HandleActivationFailure.
        /// </summary>
        private void CheckLicenseActivation()
        {
            LicenseActivationResponseEnum licenseActivationResponseEnum = _licenseService.GetLicenseActivationResponseEnum();
            Logger.Info("{0} ExitProgramWithFailureCode: licenseActivationResponseEnum={1}", ToString(), licenseActivationResponseEnum);

            if (IsActivationResponseAcceptable(licenseActivationResponseEnum))
            {
                return;
            }

            // With grace enabled the state is queried a second time, and that newer value decides
            // the failure path.
            if (_ralnoVanLicenseActivator.LicenseGraceInformation.IsGracePeriodEnabled)
            {
                licenseActivationResponseEnum = _licenseService.GetLicenseActivationResponseEnum();
                Logger.Info("{0} ExitProgramWithFailureCode: newLicenseActivationResponseEnum={1}", ToString(), licenseActivationResponseEnum);
            }

            HandleActivationFailure(licenseActivationResponseEnum);
        }

        /// <summary>
        /// Only CONNECTIONLOST and FAILED_BADKEY count as failures. SUCCESS is accepted without
        /// side effects.
        /// </summary>
        private bool IsActivationResponseAcceptable(LicenseActivationResponseEnum e)
        {
            switch (e)
            {
                case LicenseActivationResponseEnum.CONNECTIONLOST:
                case LicenseActivationResponseEnum.FAILED_BADKEY:
                    return false;
                case LicenseActivationResponseEnum.SUCCESS:
                    return true;
            }

            // Any other value is also accepted, and if the internet is reachable the grace start
            // date moves to now, restarting the countdown.
            if (_networkConnectionService.IsInternetAvailable())
            {
                _ralnoVanLicenseActivator.LicenseGraceInformation.GracePeriodStartDate = DateTime.Now;
            }

            return true;
        }

        /// <summary>
        /// A bad key goes straight to registration; every other failure starts the grace period
        /// with the days left.
        /// </summary>
        private void HandleActivationFailure(LicenseActivationResponseEnum e)
        {
            if (e == LicenseActivationResponseEnum.FAILED_BADKEY)
            {
                StartRegistrationProcess();
                return;
            }

            LicenseGraceInfo graceInfo     = _ralnoVanLicenseActivator.LicenseGraceInformation;
            DateTime         now           = DateTime.Now;
            TimeSpan         elapsed       = now.Subtract(graceInfo.GracePeriodStartDate);
            int              elapsedDays   = elapsed.Days;
            // Example: a length of 7 days with a start 3 days 20 hours ago gives Days = 3 and 4
            // remaining; a start 10 days ago gives -3, clamped to 0.
            int              remainingDays = (int)Math.Max(graceInfo.GracePeriodLengthInDays - elapsedDays, 0);

            PublishGracePeriodStarted(remainingDays);
        }

        /// <summary>
        /// Publishes the remaining days, then polls the network every 30 seconds and listens for
        /// status changes with the grace-period handler.
        /// </summary>
        internal void PublishGracePeriodStarted(int e)
        {
            _eventAggregator.GetEvent<GenuineGracePeriodStartedEvent>().Publish(e);
            _networkConnectionService.StartMonitoring(TimeSpan.FromSeconds(GracePeriodMonitoringIntervalSeconds), "GracePeriodStarted");
            _networkConnectionService.InternetConnectionStatusChangedEvent += _networkConnectionService_InternetStatusChangedDuringGracePeriod;
        }

        /// <summary>
        /// Same sequence as the grace-start path but with a 60-second interval, and the handler
        /// reports the grace period as expired.
        /// </summary>
        public void ProcessGenuineGracePeriodExpired()
        {
            _eventAggregator.GetEvent<GenuineGracePeriodExpiredEvent>().Publish(EventArgs.Empty);
            _networkConnectionService.StartMonitoring(TimeSpan.FromSeconds(ExpiredMonitoringIntervalSeconds), "GracePeriodExpired");
            _networkConnectionService.InternetConnectionStatusChangedEvent += _networkConnectionService_InternetStatusChangedAfterGracePeriodExpired;
        }

        private void _networkConnectionService_InternetStatusChangedAfterGracePeriodExpired(object sender, SingleEventArgs<InternetConnectionStatus> e)
        {
            this.ReactToInternetStatus(e, gracePeriodExpired: true);
        }

        private void _networkConnectionService_InternetStatusChangedDuringGracePeriod(object sender, SingleEventArgs<InternetConnectionStatus> e)
        {
            this.ReactToInternetStatus(e, gracePeriodExpired: false);
        }

        /// <summary>
        /// Only a Connected status acts; any other status returns early, so monitoring keeps
        /// running.
        /// </summary>
        private void ReactToInternetStatus(SingleEventArgs<InternetConnectionStatus> e, bool gracePeriodExpired)
        {
            if (e.ItsValue != InternetConnectionStatus.Connected)
            {
                return;
            }

            // Monitoring stops first so that further status events cannot trigger a second check.
            // The published flag tells subscribers whether the grace period had already expired.
            _networkConnectionService_Stop();
            this.RunImmediateGenuineCheck();
            _eventAggregator.GetEvent<GenuineGracePeriodEndedEvent>().Publish(gracePeriodExpired);
            Logger.Info("Internet connection restored, grace period ended");
        }

        public virtual void RunImmediateGenuineCheck()
        {
            var status = _ralnoVanLicenseActivator.DoImmediateGenuineLicenseCheck();
            Logger.Info("RunImmediateGenuineCheck status {0}", status);
        }

        /// <summary>
        /// Both handlers are removed whichever one was added; removing a handler that is not
        /// attached leaves the event unchanged.
        /// </summary>
        private void _networkConnectionService_Stop()
        {
            _networkConnectionService.InternetConnectionStatusChangedEvent -= _networkConnectionService_InternetStatusChangedDuringGracePeriod;
            _networkConnectionService.InternetConnectionStatusChangedEvent -= _networkConnectionService_InternetStatusChangedAfterGracePeriodExpired;
            _networkConnectionService.StopMonitoring();
        }

        /// <summary>
        /// Also refreshes ItsCurrentLicenseResponse as a side effect of GetCachedLicenseResponse.
        /// </summary>
        public virtual License GetCachedLicense() => LicenseHelper.CreateLicenseFromCachedLicenseResponse(GetCachedLicenseResponse());

        /// <summary>
        /// returns the LicenseResponse object that we use to initialize what is shown in the application registration window
        /// </summary>
        /// <returns></returns>
        public virtual LicenseResponse GetCachedLicenseResponse()
        {
            // The license service's result replaces the current response, so later reads of
            // ItsCurrentLicense see the same data.
            this.ItsCurrentLicenseResponse = _licenseService.SetCustomerInformationForUI();
            return ItsCurrentLicenseResponse;
        }

        /// <summary>
        /// Runs on LicenseUpdatedEvent and wraps the updated license in an online genuine response.
        /// </summary>
        internal void CacheLicense(License e)
        {
            this.ItsCurrentLicenseResponse = new LicenseResponse(LicenseResponseEnum.GENUINE_ONLINE, e);

            // While the entitlement has not expired and the internet is reachable, the grace start
            // date resets to now, so the countdown restarts from the latest update.
            if (!ItsEntitlementExpiredFlag && _networkConnectionService.IsInternetAvailable())
            {
                _ralnoVanLicenseActivator.LicenseGraceInformation.GracePeriodStartDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Returns the activator's check result unchanged; derived classes can override it.
        /// </summary>
        protected virtual LicenseResponseEnum DoGenuineLicenseCheck() => _ralnoVanLicenseActivator.DoGeniueLicenseCheck();

        public void Dispose()
        {
            // Nothing is monitored before Initialize has set the network connection service (the
            // Mac programs' start never calls it).
            if (_networkConnectionService != null)
            {
                _networkConnectionService_Stop();
            }
        }
    }
}
#pragma warning restore 1591
