/*
 * Decides at startup whether the application may run, by reconciling a signed-in user, a cached
 * license and a server reactivation attempt, and shows trial, expiry or sign-in windows when
 * needed. CanRunApp drives the flow: it reactivates the cached license, checks its type through
 * CheckAppCanRunWithLicenseType, ValidateCachedLicense and CheckLicense, and falls back to
 * RequestRegistration, which opens the authentication dialog. State lives in ItsLicense and
 * itsUser, which are also rewritten by event subscribers, plus two static flags shared by all
 * instances. Results go out as LicenseVerified, LicenseUpdated and LicenseAvailable events and as
 * analytics entries.
 */
using RalnoVan.Helper;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Services;
using RalnoVan.Interface;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.LicenseModule.Services;
using RalnoVan.License.Windows.Interfaces;
using RalnoVan.License.Windows.Services;
using RalnoVan.Model;
using RalnoVan.Provisioning.Events;
using RalnoVan.Provisioning.Models;
using RalnoVan.Provisioning.Services;
using RalnoVan.Resources.Properties;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.View;
using RalnoVan.ViewModel;
using RalnoVan.WiFi.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace RalnoVan.Services
{
    using License = RalnoVan.LicenseModule.Models.License;
    using Constants = RalnoVan.Chrome.Constants;
    using Resources = RalnoVan.Resources.Properties.Resources;
    using INetworkConnectionService = RalnoVan.Infrastructure.Interfaces.INetworkConnectionService;
    using IRegistryIO = RalnoVan.Infrastructure.Interfaces.IRegistryIO;

    /// <summary>
    /// Exported to MEF under both the interface and the concrete type, so importers of either
    /// contract can resolve it.
    /// </summary>
    [Export(typeof(IChanalyzerAuthenticationService))]
    [Export(typeof(AuthenticationService))]
    public class AuthenticationService : IChanalyzerAuthenticationService
    {
        #region "Constants and member variables"
        private readonly string itsApplicationName = "Chanalyzer";
        private ApplicationRegistrationInfo itsApplicationRegistrationInfo;
        private readonly IEventAggregator itsEventAggregator;
        private readonly IWindowsLicenseRegistrationHandler itsLicenseRegistrationHandler;
        private readonly ILicenseInteractionService itsLicenseInteractionService;
        /// <summary>
        /// Static, so it is shared by every instance; set by CheckLicense for a None license and
        /// read by WaitForLicenseInit to publish the cached license at once.
        /// </summary>
        private static bool s_itsSuccessfulStartup = false;
        /// <summary>
        /// Set only by HandleSuccessfulRegistration; once true, CheckLicense returns false for None
        /// and for expired full licenses instead of asking for registration.
        /// </summary>
        private bool itsSuccessfulRegistration = false;
        /// <summary>
        /// Static guard that lets WaitForLicenseInit do its delayed work only until it has
        /// published a cached license once.
        /// </summary>
        private static bool s_itsUserLicenseObservedPublish = false;
        private readonly IUnilyticsLogger itsUnilyticsLogger;
        private readonly ILicenseReactivator itsLicenseReactivator;
        private IEnterpriseRegistrationHandler itsEnterpriseRegistrationHandler;
        private readonly ILicenseRefresher itsLicenseRefresher;
        private IAppSettingsAccessor itsSettingsAccessor;
        protected INetworkConnectionService _networkConnectionService;
        private readonly ILicenseValidator itsLicenseValidator = new LicenseValidator();
        #endregion "Constants and member variables"

        /// <summary>
        /// MEF fills the imported fields after the importing constructor finishes, so the
        /// constructor must not use them.
        /// </summary>
        [Import]
        internal RalnoVanLicenseActivator itsLicenseActivator;

        #region "MEF Imports"
        [Import("STORED_LICENSE_REGISTRY_PATH")]
        string itsLicenseRegistryPath;

        [Import]
        internal IRegistryIO itsRegistryIO;

        [Import]
        AuthenticationService<RalnoVan.Provisioning.Models.User> itsAuthenticationService;
        #endregion

        #region "Local Properties"
        [Import]
        User itsUser;

        [Import]
        AuthViewModel itsAuthViewModel;

        /// <summary>
        /// AllowDefault leaves this null when no interop service is exported, which is why
        /// LaunchAuthenticationWindow checks it first.
        /// </summary>
        [Import(AllowDefault = true)]
        private IWindowInteropService itsWindowInteropService;

        private AuthWindow itsAuthWindow;

        public License ItsLicense {get; set;}

        public User ItsUser => itsUser;
        #endregion

        #region "Constructor"
        [ImportingConstructor]
        public AuthenticationService(IEventAggregator eventAggregator,
                                     IWindowsLicenseRegistrationHandler windowsLicenseRegistrationHandler,
                                     ILicenseInteractionService licenseInteractionService,
                                     IUnilyticsLogger unilyticsLogger,
                                     ILicenseReactivator licenseReactivator,
                                     IEnterpriseRegistrationHandler enterpriseRegistrationHandler,
                                     ILicenseRefresher licenseRefresher,
                                     IAppSettingsAccessor settingsAccessor)
        {
            itsEventAggregator = eventAggregator;
            itsUnilyticsLogger = unilyticsLogger;
            itsLicenseReactivator = licenseReactivator;
            itsEnterpriseRegistrationHandler = enterpriseRegistrationHandler;
            itsLicenseRefresher = licenseRefresher;
            itsLicenseRegistrationHandler = windowsLicenseRegistrationHandler;
            itsLicenseInteractionService = licenseInteractionService;
            itsSettingsAccessor = settingsAccessor;
            _networkConnectionService = new NetworkConnectionService(null);
            // Subscriptions are made here so license and user changes from other components reach
            // this instance from construction onward.
            LoadEvents();
        }
        #endregion "Constructor"

        private readonly string itsCleanProductKey = Resources.LabFeatureLicenseKey;
        private readonly string itsCleanProductKeyReportBuilder = Resources.ReportBuilderFeatureLicenseKey;

        private void LoadEvents()
        {
            this.itsEventAggregator.GetEvent<InvalidRegistrationEvent>().Subscribe(OnInvalidRegistration);
            this.itsEventAggregator.GetEvent<CancelRegistrationEvent>().Subscribe(CancelRegistration);
            this.itsEventAggregator.GetEvent<RefreshUserEvent>().Subscribe(RefreshUser);
            this.itsEventAggregator.GetEvent<LicenseUpdatedEvent>().Subscribe(UpdateLicense);
        }

        private void RefreshUser(User obj)
        {
            // Replaces the user that CanRunApp and RequestRegistration consult before they fall
            // back to license checks.
            itsUser = obj;
        }

        private void UpdateLicense(License obj)
        {
            // A non-null license drops the cached user, so later checks go through the license
            // path rather than the user's authorization.
            if (obj != null)
            {
                itsUser = null;
            }

            ItsLicense = obj;
        }

        private void CancelRegistration(License closingLicense)
        {
            // A null license skips the switch and goes straight to exiting the application.
            if (closingLicense != null)
            {
                switch (closingLicense.ItsLicenseType)
                {
                    case License.LicenseTypeEnum.IntegratedEdition:
                    case License.LicenseTypeEnum.IntegratedEditionTrial:
                        // An expired integrated license returns without publishing and without
                        // exiting.
                        if (this.itsEnterpriseRegistrationHandler.LicenseIsExpired(closingLicense))
                        {
                            return;
                        }

                        PublishRegisteredLicense(closingLicense);
                        break;

                    case License.LicenseTypeEnum.None:
                    case License.LicenseTypeEnum.IntegratedEditionExpired:
                        // These types return early, so the application keeps running.
                        return;

                    default:
                        PublishRegisteredLicense(closingLicense);
                        break;
                }
            }

            // Reached for a null license and after publishing any other license; the application
            // then exits.
            System.Diagnostics.Trace.TraceError("App Closed while registering.");
            System.Windows.Forms.Application.Exit();
        }

        private void OnInvalidRegistration(string failedValidationReason)
        {
            string.Format("{0}({0})|5:MM:SS|{0}", failedValidationReason).ToLowerInvariant();
        }
        #region "Public Methods"
        /// <summary>
        /// Runs fire-and-forget from CheckAppCanRunWithLicenseType; the caller continues as soon as
        /// the delay starts.
        /// </summary>
        private async void WaitForLicenseInit()
        {
            if (s_itsUserLicenseObservedPublish)
            {
                return;
            }

            // ConfigureAwait(false) resumes on a pool thread ten seconds later, so the code below
            // must not touch UI objects.
            await Task.Delay(new TimeSpan(0, 0, 10)).ConfigureAwait(false);

            if (s_itsSuccessfulStartup)
            {
                this.itsEventAggregator.GetEvent<LicenseAvailableEvent>().Publish("cachedLicense");
                return;
            }

            // A user already authorized for the product needs no cached-license announcement.
            if ((this.itsUser != null) && (this.itsUser.IsAuthorizedForProduct(false)))
            {
                return;
            }

            if (this.ItsLicense != null)
            {
                // A trial counts only while days remain: a UsageTrial license with 0 days left
                // gives isTrial false.
                var isTrial = this.ItsLicense.ItsLicenseType == License.LicenseTypeEnum.UsageTrial && this.ItsLicense.ItsTrialDaysRemaining > 0;
                var isAuth = this.ItsLicense.ItsLicenseType == License.LicenseTypeEnum.UsageFull ||
                             this.ItsLicense.ItsLicenseType == License.LicenseTypeEnum.IntegratedEdition ||
                             this.ItsLicense.ItsLicenseType == License.LicenseTypeEnum.UsageExpired ||
                             this.ItsLicense.ItsLicenseType == License.LicenseTypeEnum.IntegratedEditionTrial;
                bool fallbackToCredentialsKey = false;
                // Paid or integrated licenses count only when a product key or cached product key
                // sits beside a user name; a license with a key but a blank name does not publish.
                if (!isTrial && isAuth && this.ItsLicense.ItsUserRegistrationInfo != null)
                {
                    var isCachedValidProdKey = !string.IsNullOrWhiteSpace(this.ItsLicense.ItsUserRegistrationInfo.ItsProductKey) ||
                        !string.IsNullOrWhiteSpace(this.ItsLicense.ItsUserRegistrationInfo.ItsCachedProductKey);
                    var isCachedValidProdUser = !string.IsNullOrWhiteSpace(this.ItsLicense.ItsUserRegistrationInfo.ItsUserName); // creds combination
                    fallbackToCredentialsKey = isCachedValidProdKey && isCachedValidProdUser;
                }

                if (isTrial || fallbackToCredentialsKey) {
                    // Setting the static flag first makes later calls return at the top instead of
                    // publishing again.
                    s_itsUserLicenseObservedPublish = true;
                    this.itsEventAggregator.GetEvent<LicenseAvailableEvent>().Publish("cachedLicense");
                }
            } else
            {
                // With no license at all, null is published before the exception is thrown.
                this.itsEventAggregator.GetEvent<LicenseAvailableEvent>().Publish(null);
                throw new System.ComponentModel.InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Returns true when the cached license needs registration, per CheckLicense, and false
        /// when the enterprise handler rejects it.
        /// </summary>
        private bool ValidateCachedLicense()
        {
            SetupRetry();
            ItsLicense = this.itsLicenseRegistrationHandler.GetCachedLicense();

            if (!this.itsEnterpriseRegistrationHandler.Verify(ItsLicense))
            {
                return false;
            }

            // Reloaded after Verify so that CheckLicense sees the license as it stands after
            // verification.
            ItsLicense = this.itsLicenseRegistrationHandler.GetCachedLicense();
            return CheckLicense(ItsLicense);
        }

        /// <summary>
        /// Returns 1 when the app may run and 0 when registration or a trial prompt is needed;
        /// CanRunApp tests only for 0.
        /// </summary>
        private async Task<int> CheckAppCanRunWithLicenseType(License license)
        {
            bool registrationRequired = ValidateCachedLicense();
            // A full license without maintenance entitlement is force-refreshed, and the refresh
            // result replaces the cached check's verdict.
            if (license.IsFull() && !license.IsMetaCareEntitled())
            {
                registrationRequired = await CheckAndRefreshMetaCareStatus();
            }
            if (registrationRequired)
            {
                return 0;
            }

            WaitForLicenseInit();
            // CanUseApp checks ItsLicense, which ValidateCachedLicense or the refresh may have
            // replaced, not the license passed in.
            return LicenseExtensions.CanUseApp(ItsLicense, this.itsEnterpriseRegistrationHandler) ? 1 : 0;
        }
        /// <summary>
        /// Shows the blocking authentication dialog, then decides from either the user or the
        /// freshly cached license whether the app may run.
        /// </summary>
        public bool RequestRegistration()
        {
            SetupRetry();
            // Keeps the pre-dialog license so CheckAuthorization can compare it with what the
            // dialog produced.
            License registeredLicense = ItsLicense;
            LaunchAuthenticationWindow();

            // If a user has been set by the time the dialog closes, for example through
            // RefreshUserEvent, that user's authorization is the answer.
            if (this.itsUser != null)
            {
                return this.itsUser.IsAuthorizedForProduct(false);
            }

            ItsLicense = this.itsLicenseRegistrationHandler.GetCachedLicense();
            bool licenseChecked = CheckLicense(ItsLicense);

            if (ItsLicense != null && licenseChecked)
            {
                // With no previous license any passing check counts; otherwise CheckAuthorization
                // must accept the change.
                if (registeredLicense == null || CheckAuthorization(registeredLicense, ItsLicense))
                {
                    HandleSuccessfulRegistration();
                }
            }

            return LicenseExtensions.CanUseApp(ItsLicense, this.itsEnterpriseRegistrationHandler);
        }

        /// <summary>
        /// Accepts a license of a different non-None type, or one of the same type whose
        /// entitlement ends earlier by at least one whole day.
        /// </summary>
        private bool CheckAuthorization(License registeredLicense, License incomingLicense)
        {
            if (incomingLicense.ItsLicenseType == License.LicenseTypeEnum.None)
            {
                return false;
            }

            if (registeredLicense.ItsLicenseType != incomingLicense.ItsLicenseType)
            {
                return true;
            }

            // TimeSpan.Days truncates: a registered expiration ten days after the incoming one
            // gives 10 and true, while twelve hours gives 0 and false.
            return registeredLicense.ItsEntitlementExpiration.Subtract(incomingLicense.ItsEntitlementExpiration).Days > 0;
        }

        /// <summary>
        /// Sets the flag that changes how CheckLicense treats None and expired licenses, then runs
        /// RequestRegistration again, which reopens the dialog.
        /// </summary>
        private void HandleSuccessfulRegistration()
        {
            itsSuccessfulRegistration = true;
            RequestRegistration();
        }

        /// <summary>
        /// Returns true for null, None and expired full licenses without trial days; these are the
        /// cases treated as needing registration. False results publish the license.
        /// </summary>
        private bool CheckLicense(License license)
        {
            ItsLicense = license;
            bool returnValue = false;
            // The expired flag is cleared first, so only the expired branches below leave it set.
            this.itsLicenseRegistrationHandler.ItsEntitlementExpiredFlag = false;

            if (license == null)
            {
                returnValue = true;
            }
            else
            {
                switch (license.ItsLicenseType)
                {
                    case License.LicenseTypeEnum.None:
                        if (itsSuccessfulRegistration)
                        {
                            return false;
                        }
                        // Recorded statically so WaitForLicenseInit can announce the cached
                        // license without its further checks.
                        s_itsSuccessfulStartup = true;
                        returnValue = true;
                        break;

                    case License.LicenseTypeEnum.UsageTrial:
                        // Fire-and-forget: the license is reloaded a second later, after this
                        // method has already returned and published.
                        CallEventAfterDelay();
                        break;

                    case License.LicenseTypeEnum.IntegratedEdition:
                    case License.LicenseTypeEnum.IntegratedEditionTrial:
                        this.itsEventAggregator.GetEvent<LicenseUpdatedEvent>().Publish(license);
                        break;

                    case License.LicenseTypeEnum.UsageFull:
                    case License.LicenseTypeEnum.UsageExpired:
                        if (license.IsMetaCareEntitled())
                        {
                            // An entitled full license falls to the publish step with a false
                            // result.
                            break;
                        }

                        if (license.MetaCareNeedsToBeAlerted())
                        {
                            RefreshMetaCareInBackground();
                        }

                        // Remaining trial days turn the expired license into a trial: full with 3
                        // days left becomes UsageTrial with 3 days and returns false.
                        if (license.ItsTrialDaysRemaining > 0)
                        {
                            AllowUseForFullExpired(license);
                            break;
                        }

                        this.itsLicenseRegistrationHandler.ItsEntitlementExpiredFlag = true;

                        if (itsSuccessfulRegistration)
                        {
                            ItsLicense = License.NoLicense();
                            return false;
                        }

                        returnValue = true;
                        break;

                    default:
                        break;
                }
            }

            if (!returnValue)
            {
                // Publishes ItsLicense, not the argument, because AllowUseForFullExpired may have
                // replaced it above.
                PublishRegisteredLicense(ItsLicense);
            }

            return returnValue;
        }

        /// <summary>
        /// Null is ignored; otherwise the license is sent both as a verified-license event and as
        /// an analytics record.
        /// </summary>
        private void PublishRegisteredLicense(License license)
        {
            if (license != null)
            {
                this.itsEventAggregator.GetEvent<LicenseVerifiedEvent>().Publish(license);
                PublishUserLicenseStatusChangedEvent(license);
            }
        }

        private void PublishUserLicenseStatusChangedEvent([RalnoVan.Infrastructure.Properties.NotNull] License license)
        {
            Dictionary<string, string> eventKeyValuePairs = new Dictionary<string, string>
            {
                { "LicenseType", license.ItsLicenseType.ToString() }
            };

            // Adds the maintenance-expired marker only for full licenses whose maintenance has
            // lapsed as of the local clock; bool.ToString gives "True".
            if (license.IsFull() && LicenseExtensions.MetaCareExpired(license, DateTime.Now))
            {
                eventKeyValuePairs.Add("MetacareExpired", true.ToString());
            }

            // Features are joined with commas after removing the early-adopter entry, so features
            // A, B and the early-adopter string give "A,B".
            string enabledFeatureList = string.Join(",", license.ItsFeatures.Where(featureString => !string.Equals(featureString, RalnoVan.Model.FeatureStrings.ItsEarlyAdopterString)));
            eventKeyValuePairs.Add("EnabledFeatures", enabledFeatureList);

            // The logging task is not awaited, so logging failures do not reach this method.
            this.itsUnilyticsLogger.LogAsync(Constants.UniLyticsUsageCategory, null, eventKeyValuePairs);
        }

        /// <summary>
        /// Replaces the license with a new UsageTrial that carries only the trial day count; every
        /// other field keeps its default.
        /// </summary>
        private void AllowUseForFullExpired(License expiredUserTypeLicense)
        {
            License updatedLicense = new License
            {
                ItsLicenseType = License.LicenseTypeEnum.UsageTrial,
                ItsTrialDaysRemaining = expiredUserTypeLicense.ItsTrialDaysRemaining
            };

            ItsLicense = updatedLicense;
            this.itsEventAggregator.GetEvent<LicenseUpdatedEvent>().Publish(updatedLicense);
            this.itsLicenseRegistrationHandler.ItsEntitlementExpiredFlag = true;
        }

        /// <summary>
        /// Builds a fresh registration descriptor each call; each Uri constructor throws
        /// UriFormatException if its resource string is not an absolute URI.
        /// </summary>
        public ApplicationRegistrationInfo GetApplicationRegistrationInfo()
        {
            string buyNowUrl = BuyNowDirector.GetBuyNowUrl();
            string NewFeaturesUrl = Resources.NewFeaturesUrl;
            return new ApplicationRegistrationInfo
            {
                ItsApplicationName = itsApplicationName,
                ItsBuyNowUri = new Uri(buyNowUrl),
                ItsEntitlementExpiredBuyText = "my-account",
                ItsEntitlementExpiredBuyUri = new Uri(Resources.ManageLicenseUrl),
                ItsPostLicensedBuyUri = new Uri(NewFeaturesUrl),
                ItsApplicationGuid = "00000000-0000-0000-0000-000000000000",
                ItsApplicationId = 1283,
                ItsDatFileName = AppDomain.CurrentDomain.BaseDirectory + @"chanalyzer.dat",
                ItsMetaCareInfoUri = new Uri(Resources.MetaCareFAQUrl),
                ItsCustomStyle = "chanalyzer",
                ItsPersonalPrivacyPolicyUri = new Uri("https://www.vendor.example/privacy/")
            };
        }

        /// <summary>
        /// Publishes "authDeclined" on LicenseAvailableEvent before each cached-license read in
        /// ValidateCachedLicense and RequestRegistration, and when CanRunApp accepts a user.
        /// </summary>
        private void SetupRetry()
        {
            this.itsEventAggregator.GetEvent<LicenseAvailableEvent>().Publish("authDeclined");
        }

        public void RefreshMetaCareInBackground()
        {
            if (ItsLicense.MetaCareNeedsToBeAlerted())
            {
                // The refresh runs on the thread pool and is not awaited, so callers return at
                // once.
                Task.Factory.StartNew(RefreshMetaCare);
            }
        }

        async Task RefreshMetaCare()
        {
            await CheckAndRefreshMetaCareStatus();
        }

        /// <summary>
        /// Returns true when maintenance is still not entitled after a forced server refresh; the
        /// expired flag and both license events reflect the refreshed license.
        /// </summary>
        private async Task<bool> CheckAndRefreshMetaCareStatus()
        {
            this.ItsLicense = await this.itsLicenseRefresher.ForceRefreshAsync(ItsLicense);
            var metaCareExpired = !this.ItsLicense.IsMetaCareEntitled();
            this.itsLicenseRegistrationHandler.ItsEntitlementExpiredFlag = metaCareExpired;
            this.itsEventAggregator.GetEvent<LicenseUpdatedEvent>().Publish(this.ItsLicense);
            PublishRegisteredLicense(this.ItsLicense);
            return metaCareExpired;
        }

        /// <summary>
        /// Delays 1 second, then asks for the cached license,
        /// then publishes an event signaling the license was updated.
        /// </summary>
        private async void CallEventAfterDelay()
        {
            await Task.Delay(1000);
            this.ItsLicense = this.itsLicenseInteractionService.GetCachedLicense().ItsLicense;
            this.itsEventAggregator.GetEvent<LicenseUpdatedEvent>().Publish(this.ItsLicense);
        }

        /// <summary>
        /// Builds a new window per call and blocks in ShowDialog until it closes.
        /// </summary>
        protected virtual bool LaunchAuthenticationWindow()
        {
            this.itsAuthWindow = new AuthWindow
            {
                ItsAuthViewModel = this.itsAuthViewModel
            };

            // Check to see if there is an owner to the we are a child of
            // If not we should just ignore.
            if (Application.Current != null && !Application.Current.MainWindow.Equals(this.itsAuthWindow))
            {
                this.itsAuthWindow.Owner = Application.Current.MainWindow;
            }

            // Register the window with the interop service
            if (this.itsWindowInteropService != null)
            {
                this.itsWindowInteropService.RegisterWindow(this.itsAuthWindow);
            }
            // ShowDialog returns a nullable bool, so this cast throws if the dialog reports null.
            return (bool)this.itsAuthWindow.ShowDialog();
        }

        /// <summary>
        /// A count below 1 selects the expired view: 0 shows expiry, 4 shows four days remaining.
        /// </summary>
        protected virtual bool? ShowTrialWindow(int trialDaysRemaining)
        {
            TrialExpiredWindowViewModel trialExpiredWindowViewModel = new TrialExpiredWindowViewModel
            {
                ItsTrialExpiredFlag = trialDaysRemaining < 1,
                ItsTrialDaysRemaining = trialDaysRemaining
            };

            TrialExpiredWindow trialExpiredWindow = new TrialExpiredWindow
            {
                DataContext = trialExpiredWindowViewModel
            };
            return trialExpiredWindow.ShowDialog();
        }

        /// <summary>
        /// Deletes the current-user registry entry before deactivation, then announces shutdown
        /// before restarting so listeners can finish first.
        /// </summary>
        public void DeactivateLicense()
        {
            itsRegistryIO.DeleteRegistryEntry(itsLicenseRegistryPath, RegistryType.CurrentUser);
            this.itsLicenseActivator.Deactivate();
            this.itsEventAggregator.GetEvent<ApplicationShutdownRequestEvent>().Publish(EventArgs.Empty);
            System.Windows.Forms.Application.Restart();
        }

        /// <summary>
        /// Deauthenticates and clears the cached user before the shutdown event and restart.
        /// </summary>
        public void SignOutCurrentUser()
        {
            this.itsAuthenticationService.Deauthenticate();
            this.itsUser = null;
            this.itsEventAggregator.GetEvent<ApplicationShutdownRequestEvent>().Publish(EventArgs.Empty);
            System.Windows.Forms.Application.Restart();
        }

        /// <summary>
        /// The handler must be initialized with the registration info before it can return the
        /// cached license.
        /// </summary>
        private async Task<License> CheckRegisteredLicenseWithServers()
        {
            itsApplicationRegistrationInfo = this.GetApplicationRegistrationInfo();
            this.itsLicenseRegistrationHandler.Initialize(itsApplicationRegistrationInfo);

            License cachedLicense = this.itsLicenseRegistrationHandler.GetCachedLicense();
            // The reactivator's result replaces the cached license for the rest of startup.
            return await itsLicenseReactivator.TryToReactivateAsync(cachedLicense).ConfigureAwait(continueOnCapturedContext: false);  // Attempts to get a better license for the user if possible.
        }

        /// <summary>
        /// Blocks on async work via Result. Returns false when the user declines the expired-trial
        /// window or a needed registration fails; otherwise true.
        /// </summary>
        public bool CanRunApp()
        {
            // An authorized user skips all license checks.
            if (itsUser != null && itsUser.IsAuthorizedForProduct(false))
            {
                this.SetupRetry();
                return true;
            }

            // Clearing the user makes RequestRegistration rely on the license unless the dialog
            // supplies a new user.
            this.itsUser = null;
            this.ItsLicense = this.CheckRegisteredLicenseWithServers().Result;

            if (this.CheckAppCanRunWithLicenseType(this.ItsLicense).Result == 0)
            {
                // The flag written at the end of the previous run shows the expired-trial window
                // before registration; any result other than true stops startup.
                if (this.itsSettingsAccessor.ReadDefaultSetting<bool>("TrialExpiredAlert"))
                {
                    Trace.TraceInformation("LOAD5: Trial expired alert: timer block");
                    bool? dialogResult = this.ShowTrialWindow(0);
                    if (dialogResult != true)
                    {
                        return false;
                    }
                }

                if (!this.RequestRegistration())
                {
                    return false;
                }
            }

            // A trial with 5 or fewer days left prompts: with 3 days, a true dialog result
            // requires registration to succeed, while other results continue.
            if (this.ItsLicense.ItsLicenseType == License.LicenseTypeEnum.UsageTrial && this.ItsLicense.ItsTrialDaysRemaining <= 5)
            {
                bool? dialogResult = this.ShowTrialWindow(this.ItsLicense.ItsTrialDaysRemaining);

                if (dialogResult == true && !this.RequestRegistration())
                {
                    return false;
                }
            }

            // Remembers whether this run ended on a trial, so the next run whose check fails shows
            // the expired-trial window first.
            itsSettingsAccessor.WriteDefaultSetting("TrialExpiredAlert", this.ItsLicense.ItsLicenseType == License.LicenseTypeEnum.UsageTrial);
            this.RefreshMetaCareInBackground();
            return true;
        }
        #endregion "Public Methods"
    }
}
