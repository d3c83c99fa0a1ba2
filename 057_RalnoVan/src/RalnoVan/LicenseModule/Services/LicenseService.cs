/*
 * Wraps a license interaction service and a license activator behind one exported service, and
 * keeps the latest license result in ItsCurrentLicenseResponse. Initialize must run first: it
 * passes the application name, version and data file path on and stores the app id, then publishes
 * the current license type. GetLicense reads the license again and, for Single licenses or Server
 * licenses of tier zero, reactivates with the app id and reads once more. Registration and
 * product-key activation replace the stored response and publish LicenseUpdatedEvent on success,
 * while the deactivation paths map interaction results to activation results.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using static RalnoVan.LicenseModule.Models.License;
using Lic = RalnoVan.LicenseModule.Models.LicenseResponse;
using Newtonsoft.Json;

namespace RalnoVan.LicenseModule.Services
{
    [Export(typeof(ILicenseService))]
    public partial class LicenseService : ILicenseService
    {
        #region Constructor(s)

        [ImportingConstructor]
        public LicenseService(ILicenseInteractionService licenseInteractionService,
            IEventAggregator eventAggregator, RalnoVanLicenseActivator ralnoVanLicenseActivator)
        {
            _licenseInteractionService = licenseInteractionService;
            _ralnoVanLicenseActivator = ralnoVanLicenseActivator;
            _eventAggregator = eventAggregator;
            // Seeds a not-licensed, unknown-state response so readers of the property before any
            // lookup get a value rather than null.
            ItsCurrentLicenseResponse = Lic.NotLicensed(LicenseResponseEnum.NoActivation, LicenseState.Unknown);
        }

        public void Initialize(ApplicationRegistrationInfo registrationInfo)
        {
            GetConfigurationSetAppId(registrationInfo);
            // Runs after the app id is stored, so the reactivation branch in GetLicense can apply
            // during startup.
            _eventAggregator.GetEvent<LicenseServiceInitializedEvent>().Publish(GetLicense().License.Type);
        }

        private void GetConfigurationSetAppId(ApplicationRegistrationInfo e)
        {
            _licenseInteractionService.SetApplicationName(e.ApplicationName);
            _licenseInteractionService.SetApplicationVersion(e.ApplicationVersion);
            _licenseInteractionService.SetDataFilePath(e.DataFilePath);
            // Until this runs, _appId is null, so IsHMSingleOrProfessionalServer returns false and
            // GetLicense never reactivates.
            _appId = e.AppId;
        }

        #endregion

        private readonly ILicenseInteractionService _licenseInteractionService;

        private readonly IEventAggregator _eventAggregator;

        private string _appId;

        private readonly RalnoVanLicenseActivator _ralnoVanLicenseActivator;

        public LicenseResponse ItsCurrentLicenseResponse { get; set; }

        public LicenseResponse GetLicense()
        {
            // The out value is the first read. When the branch runs, it is replaced by a second
            // read taken after reactivation.
            if (IsHMSingleOrProfessionalServer(out var itsCurrentLicenseResponse))
            {
                _ralnoVanLicenseActivator.Reactivate(_appId);
                itsCurrentLicenseResponse = _licenseInteractionService.TryToSetLicenseToCorrectValue();
            }

            // A null read leaves ItsCurrentLicenseResponse unchanged and hands back a fresh
            // not-licensed response instead.
            if (itsCurrentLicenseResponse == null)
                return Lic.NotLicensed(LicenseResponseEnum.NoActivation, LicenseState.Unknown);

            ItsCurrentLicenseResponse = itsCurrentLicenseResponse;
            return ItsCurrentLicenseResponse;
        }

        #region Deactivating

        public LicenseActivationResponseEnum DeactivateIfNotGenuine()
        {
            var licenseActivationResponseEnum = _licenseInteractionService.DeactivateIfNotGenuine();
            // Ok maps to Genuine, and InternetError and GenuineFeaturesChanged pass through with
            // the activation kept. Any other result is logged and falls through to deactivation.
            if (licenseActivationResponseEnum == LicenseResponseEnum.Ok)
                return LicenseActivationResponseEnum.Genuine;
            if (licenseActivationResponseEnum == LicenseResponseEnum.InternetError)
                return LicenseActivationResponseEnum.InternetError;
            if (licenseActivationResponseEnum == LicenseResponseEnum.GenuineFeaturesChanged)
                return LicenseActivationResponseEnum.GenuineFeaturesChanged;

            Logger.Log("A call to {0} to turbo activate resulted in: {1}", GetType(), licenseActivationResponseEnum);
            return DeactivateEvenIfGenuine();
        }

        /// <summary>
        /// Completely removes the activation from machine.
        /// </summary>
        public LicenseActivationResponseEnum DeactivateHard()
        {
            Logger.Log("A call to {0} to turbo activate was made", GetType());
            _ralnoVanLicenseActivator.Deactivate();
            return LicenseActivationResponseEnum.Deactivated;
        }

        private LicenseActivationResponseEnum DeactivateEvenIfGenuine()
        {
            // Deactivates only when the activator reports an activation, yet reports Deactivated
            // in both cases.
            var activated = _ralnoVanLicenseActivator.TurboActivate.IsActivated();

            if (activated)
            {
                Logger.Log("A call to {0} to turbo activate resulted in a deactivation", GetType());
                _ralnoVanLicenseActivator.Deactivate();
            }

            return LicenseActivationResponseEnum.Deactivated;
        }

        #endregion

        [Obsolete("Use RegisterSilently instead, returns a LicenseResponse")]
        public LicenseResponseEnum SilentRegister(string key)
        {
            return RegisterSilently(key).LicenseResponseEnum;
        }

        public LicenseResponse RegisterSilently(string key)
        {
            Logger.Log("A call to {0} was made", GetType());
            var result = _ralnoVanLicenseActivator.ActivateWithProductKey(key);

            // On failure the activator's code is wrapped in a not-licensed response and the stored
            // response is left as it was.
            if (result != LicenseResponseEnum.Ok)
                return Lic.NotLicensed(result, LicenseState.Unknown);

            // The re-read license is stored even when it is not Ok, but the update event is
            // published only for Ok.
            var license = _licenseInteractionService.TryToSetLicenseToCorrectValue();
            ItsCurrentLicenseResponse = license;
            if (license.LicenseResponseEnum == LicenseResponseEnum.Ok)
                _eventAggregator.GetEvent<LicenseUpdatedEvent>()
                    .Publish(ItsCurrentLicenseResponse.License);

            return license;
        }

        private bool IsHMSingleOrProfessionalServer(out LicenseResponse license)
        {
            // The read happens before the app id check, so the out value is assigned even when
            // this returns false.
            license = _licenseInteractionService.TryToSetLicenseToCorrectValue();
            if (string.IsNullOrWhiteSpace(_appId)) return false;
            var type = license.License.Type;
            var serverTier = license.License.ServerTier;
            // Single returns true, and Server returns true only when ServerTier is 0. For example,
            // a Server license of tier 2 returns false, so no reactivation happens.
            if (type == LicenseTypeEnum.Single)
                return true;
            if (type == LicenseTypeEnum.Server)
                return serverTier == 0;
            return false;
        }

        #region Register

        public async Task<LicenseResponse> Register(UserRegistrationInfo info)
        {
            var response = await _licenseInteractionService.Register(info);
            // Any status other than Registered triggers the offline attempt, whose result replaces
            // the online one.
            if (response.RegistrationStatus != RegistrationStatusEnum.Registered)
            {
                Logger.Log("A call to {0} resulted in a second registration attempt", GetType());
                response = await _licenseInteractionService.RegisterOffline(info);
            }

            // Stored whatever the outcome, so a failed registration also overwrites the previous
            // response.
            ItsCurrentLicenseResponse = response;
            if (response.LicenseResponseEnum == LicenseResponseEnum.Ok)
            {
                CheckExecutionContextAndPublishEvent();
            }
            return response;
        }

        private void CheckExecutionContextAndPublishEvent()
        {
            var licenseUpdateEvent = _eventAggregator.GetEvent<LicenseUpdatedEvent>();
            // An InvalidOperationException from Publish is taken as a wrong-thread signal and the
            // publish is retried through PublishOnUIThread. Other exceptions propagate to the
            // caller.
            try
            {
                licenseUpdateEvent.Publish(ItsCurrentLicenseResponse.License);
            }
            catch (InvalidOperationException)
            {
                PublishOnUIThread(licenseUpdateEvent);
            }
        }

        #endregion
    }
}
