using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using Newtonsoft.Json;
using wyDay.TurboActivate;

namespace RalnoVan.LicenseModule.Services
{
    using License = RalnoVan.LicenseModule.Models.License;
    /// <summary>
    /// This is the License Interaction Service Class
    /// </summary>
    [Export(typeof(ILicenseInteractionService))]
    public class LicenseInteractionService : ILicenseInteractionService
    {
        #region Imports

        /// <summary>
        /// Assign and store ilicensefeatureinjectors
        /// </summary>
        [ImportMany(AllowRecomposition = true)]
        private IEnumerable<ILicenseFeatureInjector> _injectableFeatures;
        /// <summary>
        /// Assign and store ilicensefeatureextractor
        /// </summary>
        [Import(AllowRecomposition = true, AllowDefault = true)]
        private ILicenseFeatureExtractor _featureExtractor;

        #endregion

        #region Fields

        /// <summary>
        /// Event aggregated
        /// </summary>
        private readonly Infrastructure.Events.IEventAggregator _eventAggregator;

        /// <summary>
        /// Stores the proxy settings string.
        /// </summary>
        private string _proxyDetails;

        /// <summary>
        /// Detects and stores a remote web api.
        /// </summary>
        private readonly ILicenseWebApi _remoteWebApi;

        /// <summary>
        /// Stores the User Registration info.
        /// </summary>
        private UserRegistrationInfo _userRegistrationInfo;

        /// <summary>
        /// Stores the license activator.
        /// </summary>
        private readonly RalnoVanLicenseActivator _ralnovanLicenseActivator;

        /// <summary>
        /// Initiate License Web Api
        /// </summary>
        /// <param name="remoteApiService"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="ralnovanLicenseActivator"></param>
        [ImportingConstructor]
        public LicenseInteractionService(ILicenseWebApi remoteApiService, Infrastructure.Events.IEventAggregator eventAggregator, RalnoVanLicenseActivator ralnovanLicenseActivator)
        {
            _remoteWebApi = remoteApiService;
            _eventAggregator = eventAggregator;

            // Initiate License Activator
            _ralnovanLicenseActivator = ralnovanLicenseActivator;

            _remoteWebApi.Initialize("LicenseService");
            SubscribeToProxySettings();
        }
        #endregion

        #region Properties

        /// <summary>
        /// The application version guid.
        /// </summary>
        public string ItsAppVersionGuid { get; set; }

        /// <summary>
        /// The application version id.
        /// </summary>
        public int ItsAppVersionId { get; set; }

        /// <summary>
        /// The license dat file name.
        /// </summary>
        public string ItsDatFileName { get; set; }

        #endregion

        #region Proxy

        /// <summary>
        /// Subscribes to the proxy settings event.
        /// </summary>
        private void SubscribeToProxySettings()
        {
            _eventAggregator.GetEvent<ProxySettingsAvailableEvent>().Subscribe(OnProxySettingsAvailable);
        }

        /// <summary>
        /// Stores the published proxy settings.
        /// </summary>
        /// <param name="proxyDetails"></param>
        private void OnProxySettingsAvailable(string proxyDetails)
        {
            _proxyDetails = proxyDetails;
        }

        #endregion

        #region User license object

        /// <summary>
        /// Perform a Remote License Registration. Steps include a TurboActive Remote Activation
        /// and a Remote Web Registration API call.
        /// </summary>
        /// <param name="userRegistrationInfo"></param>
        /// <returns>The resulting license response.</returns>
        public async Task<LicenseResponse> PerformRemoteRegistrationAsync(UserRegistrationInfo userRegistrationInfo)
        {
            // Stored for the later remote steps, which read the product key and email from this
            // field rather than from their parameters, so it must be set before any of them run.
            _userRegistrationInfo = userRegistrationInfo;

            if (!string.IsNullOrWhiteSpace(_proxyDetails))
            {
                // The proxy is applied only when one has been published; a blank value leaves
                // whatever proxy TurboActivate already has.
                TurboActivate.SetCustomProxy(_proxyDetails);
            }

            string email = _ralnovanLicenseActivator.GetFeature("Email").Value;
            string productKey = _ralnovanLicenseActivator.CachedEmailAndProductKey;
            // A cached key that the activator no longer reports as valid is dropped, so the later
            // activation falls back to registering the new key or to deactivating.
            productKey = _ralnovanLicenseActivator.IsProductKeyValid ? productKey : string.Empty;

            // Activation blocks on the licensing library, so it runs on a pool thread to keep the
            // caller's thread free.
            LicenseResponseEnum licenseResponse = await Task.Factory.StartNew(() =>
            {
                GlobalLogger.Log?.DebugFormat("{0}: Activating base license for registration", GetType());
                // The activator's cached email and user data must match this app version and dat
                // file before activation reads them.
                _ralnovanLicenseActivator.SetCachedEmailAndUserDataValue(ItsAppVersionGuid, ItsDatFileName);
                return TurboActivateHelper.ActivateBaseLicense(_ralnovanLicenseActivator, userRegistrationInfo.ProductKey);
            });

            // Any outcome other than Genuine restores the previously cached key and reports the
            // base activation status instead of going on to the remote registration.
            if (licenseResponse != LicenseResponseEnum.Genuine)
            {
                return LicenseResponseFromTurboActivate(licenseResponse, productKey);
            }

            // The remote part runs inside the activator's ExecuteActivation, and a Genuine result
            // is replaced by the full cached license response.
            licenseResponse = _ralnovanLicenseActivator.ExecuteActivation(() => ActivateProductKey(productKey, email));

            return licenseResponse != LicenseResponseEnum.Genuine
                ? new LicenseResponse(licenseResponse)
                : GetCachedLicense();
        }

        /// <summary>
        /// This method re-activates the cached product key and returns the license response for the given status.
        /// </summary>
        /// <param name="componentLicenseStatus"></param>
        /// <param name="cachedProductKey"></param>
        private LicenseResponse LicenseResponseFromTurboActivate(LicenseResponseEnum componentLicenseStatus, string cachedProductKey)
        {
            GlobalLogger.Log?.DebugFormat("{0}: Creating license response for {1}", GetType(), componentLicenseStatus);

            // The cached key is re-activated so the license read next reflects the previous state,
            // not the failed attempt.
            ActivateBaseLicense(cachedProductKey);
            License license = GetCachedLicense().License;
            LicenseResponse licenseResponse = new LicenseResponse(componentLicenseStatus, license);
            PublishKeyRegistered(licenseResponse);

            return licenseResponse;
        }

        /// <summary>
        /// Registers the product key with the remote license, then combines the result with the cached license.
        /// </summary>
        /// <param name="productKey">Product Key of newly registering user.</param>
        /// <param name="email">Email of newly registering user.</param>
        /// <returns>the license response from the api</returns>
        private LicenseResponseEnum PerformRemoteRegistration(string productKey, string email)
        {
            // Starts as Genuine, so a product that is not yet activated skips the remote calls and
            // its status comes only from the cached license below.
            LicenseResponseEnum licenseResponse = LicenseResponseEnum.Genuine;

            if (_ralnovanLicenseActivator.IsActivated)
            {
                // Products named LegacyProduct register their features; every other product goes
                // through the switch count upgrade.
                licenseResponse = UsesFeatureRegistration()
                    ? RegisterProductFeatures()
                    : PerformLicenseUpgrade(productKey, email);
            }

            // The license is refreshed before it is read, so the cached response includes what the
            // remote calls just changed.
            _ralnovanLicenseActivator.RefreshLicense(ItsAppVersionGuid, ItsDatFileName);

            LicenseResponse cachedLicense = GetCachedLicense();
            // A non-Genuine cached status overrides a Genuine remote result; a failed remote
            // result is kept when the cache is Genuine.
            if (cachedLicense.Status != LicenseResponseEnum.Genuine)
            {
                licenseResponse = cachedLicense.Status;
            }

            LicenseResponse response = new LicenseResponse(licenseResponse, cachedLicense.License);
            PublishKeyRegistered(response);

            return licenseResponse;
        }

        /// <summary>
        /// Checks whether the product registers its features with the remote license.
        /// </summary>
        private bool UsesFeatureRegistration()
        {
            // The product name is compared case-insensitively, so "legacyproduct" also counts.
            return string.Equals(_ralnovanLicenseActivator.ProductName, "LegacyProduct", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Publishes the registered license when the response was successful.
        /// </summary>
        /// <param name="licenseResponse"></param>
        private void PublishKeyRegistered(LicenseResponse licenseResponse)
        {
            // Subscribers only ever see licenses whose status is Genuine.
            if (licenseResponse.Status != LicenseResponseEnum.Genuine)
            {
                return;
            }

            _eventAggregator.GetEvent<KeySuccessfullyRegisteredEvent>().Publish(licenseResponse.License);
        }

        /// <summary>
        /// Activates the product key already held by the activator, or registers the given product key.
        /// </summary>
        /// <param name="productKey"></param>
        /// <param name="email"></param>
        /// <returns>The license response enum.</returns>
        internal LicenseResponseEnum ActivateProductKey(string productKey, string email)
        {
            LicenseResponseEnum licenseResponse;

            string currentProductKey = string.Empty;
            // A TurboActivateException while reading the key is treated the same as having no key.
            try
            {
                currentProductKey = GetProductKeyString();
            }
            catch (TurboActivateException)
            {
            }

            // A key already held by the activator takes precedence over the key passed in, which
            // is then ignored.
            if (!string.IsNullOrEmpty(currentProductKey))
            {
                GlobalLogger.Log?.DebugFormat("{0}: A product key is already present; activating it.", GetType());
                licenseResponse = ActivateBaseLicense(currentProductKey);
            }
            else if (string.IsNullOrEmpty(productKey))
            {
                GlobalLogger.Log?.DebugFormat("{0}: No product key to activate (current: '{1}', new: '{2}').", GetType(), currentProductKey, productKey);
                // With neither an existing key nor a new one, the activator is deactivated and the
                // call reports InvalidProductKey.
                _ralnovanLicenseActivator.Deactivate();
                licenseResponse = LicenseResponseEnum.InvalidProductKey;
            }
            else
            {
                GlobalLogger.Log?.DebugFormat("{0}: No current product key ('{1}'); registering the new one.", GetType(), currentProductKey);
                licenseResponse = PerformRemoteRegistration(productKey, email);
            }

            return licenseResponse;
        }

        /// <summary>
        /// Returns the product key held by the activator.
        /// </summary>
        internal virtual string GetProductKeyString()
        {
            return _ralnovanLicenseActivator.GetFeature("ProductKey").Value;
        }

        /// <summary>
        /// Returns the license response from the cached license.
        /// </summary>
        /// <returns>The Cached License Response from the Software Licensing class.</returns>
        public LicenseResponse GetCachedLicense()
        {
            // Cached values are reloaded for the current app version and dat file before the cache
            // is read.
            _ralnovanLicenseActivator.SetCachedEmailAndUserDataValue(ItsAppVersionGuid, ItsDatFileName);

            if (_ralnovanLicenseActivator.CachedEmailAndProductKey != null)
            {
                var cachedProductKey = _ralnovanLicenseActivator.CachedEmailAndProductKey;
                var cachedLicenseResponse = Functions.GetCachedFeatures(_ralnovanLicenseActivator, cachedProductKey, _featureExtractor);

                // Trial, subscription and perpetual licenses keep their cached features; any other
                // type gets its feature list from the remote license.
                if (!HasExpectedFeatures(cachedLicenseResponse.License.LicenseType))
                {
                    List<string> features = GetFeaturesFromWebApi();
                    Functions.UpdateWithCurrentFeatures(cachedLicenseResponse.License, features);
                }

                return cachedLicenseResponse;
            }
            else
            {
                return Globals.LicenseResponseFromCachedEmailAndProductKey(_ralnovanLicenseActivator);
            }
        }

        private List<string> GetFeaturesFromWebApi()
        {
            Dictionary<string, int> keyValuePairs;
            try
            {
                keyValuePairs = _ralnovanLicenseActivator.GetRemoteLicenseInformation();
            }
            catch (LicenseHelperException)
            {
                // When the remote license cannot be read, the feature list becomes the single name
                // "Switches"; its count of 1 is discarded because only the keys are returned.
                Dictionary<string, int> defaultFeatures = new Dictionary<string, int>();
                defaultFeatures.Add("Switches", 1);
                keyValuePairs = defaultFeatures;
            }
            List<string> features = keyValuePairs.Keys.ToList();
            return features;
        }

        /// <summary>
        /// Checks whether the license type already carries its features.
        /// </summary>
        /// <param name="licenseType"></param>
        private bool HasExpectedFeatures(License.LicenseTypeEnum licenseType)
        {
            return licenseType == License.LicenseTypeEnum.Trial
                || licenseType == License.LicenseTypeEnum.Subscription
                || licenseType == License.LicenseTypeEnum.Perpetual;
        }

        /// <summary>
        /// Checks whether the activated license is genuine.
        /// </summary>
        /// <returns>The License Response Enum.</returns>
        public LicenseResponseEnum CheckGenuineLicense()
        {
            _ralnovanLicenseActivator.SetCachedEmailAndUserDataValue(ItsAppVersionGuid, ItsDatFileName);
            return TurboActivateHelper.CheckGenuineLicense(_ralnovanLicenseActivator);
        }

        /// <summary>
        /// Performs a trial extension with the intended user registration.
        /// </summary>
        /// <param name="info">The user registration information.</param>
        /// <returns>The task of called service.</returns>
        public async Task<LicenseResponse> PerformOnlineTrialExtensionAsync(UserRegistrationInfo info)
        {
            LicenseResponseEnum licenseResponse = LicenseResponseEnum.Genuine;
            await Task.Factory.StartNew(() =>
            {
                licenseResponse = _ralnovanLicenseActivator.ExtendTrial(info.ProductKey);
            });

            License license = GetCachedLicense().License;
            return new LicenseResponse(licenseResponse, license);
        }

        #endregion

        #region User

        /// <summary>
        /// Upgrades the license: gets the switch counts from the remote license, re-activates the
        /// base license and writes the merged switch counts back to the remote license.
        /// </summary>
        /// <param name="cachedProductKey">The product key used for the upgrade.</param>
        /// <param name="cachedEmail">The email used for the upgrade.</param>
        protected virtual LicenseResponseEnum PerformLicenseUpgrade(string cachedProductKey, string cachedEmail)
        {
            string productName = _ralnovanLicenseActivator.ProductName;

            LicenseResponseEnum result = GetSwitchCountsFromRemoteLicense(cachedProductKey, cachedEmail, out var switchCounts);

            // The base license is re-activated even when reading the switch counts failed, so the
            // local activation is restored either way.
            ActivateBaseLicense(cachedProductKey);

            // Only a Genuine result goes on to merging; an already registered key returns
            // ErrorModifyingDictionary and skips the write.
            if (result == LicenseResponseEnum.Genuine)
            {
                result = WriteAndMergeDictionary(cachedProductKey, switchCounts, productName);
            }

            GlobalLogger.Log?.DebugFormat("{0}: ...done performing license upgrade.", GetType());

            return result;
        }

        /// <summary>
        /// This method activates the base license for the given product key.
        /// </summary>
        /// <param name="cachedProductKey"></param>
        /// <returns>The license response enum.</returns>
        protected virtual LicenseResponseEnum ActivateBaseLicense(string cachedProductKey)
        {
            GlobalLogger.Log?.DebugFormat("In {0}", GetType());
            return TurboActivateHelper.ActivateBaseLicense(_ralnovanLicenseActivator, cachedProductKey);
        }

        #endregion

        #region Feature Switch Count 

        /// <summary>
        /// Adds the feature counts missing from the license feature count dictionary.
        /// </summary>
        /// <param name="dictionary">The license feature count dictionary.</param>
        /// <param name="remoteDictionary">The feature count dictionary to add from.</param>
        /// <returns>The license response enum.</returns>
        private LicenseResponseEnum AddMissingLicensedFeatureCounts(IDictionary<string, int> dictionary, IDictionary<string, int> remoteDictionary)
        {
            try
            {
                // First() throws on an empty dictionary, and that is caught and reported as
                // ErrorModifyingDictionary. Missing keys get the larger of the first value and the
                // remote value: with a first value of 3, a remote 5 is added as 5 and a remote 1
                // as 3. Keys already present are left unchanged.
                int firstValue = dictionary.First().Value;
                foreach (
                    var comparison in
                        remoteDictionary.Where(item => !dictionary.ContainsKey(item.Key)))
                {
                    dictionary.Add(comparison.Key, Math.Max(firstValue, comparison.Value));
                }
            }
            catch
            {
                return LicenseResponseEnum.ErrorModifyingDictionary;
            }
            return LicenseResponseEnum.Genuine;
        }

        /// <summary>
        /// Merged the added licensed feature counts.
        /// </summary>
        /// <param name="dictionary">The license feature count dictionary.</param>
        /// <param name="remoteDictionary">The remote license feature count dictionary.</param>
        /// <returns>The license feature count dictionary.</returns>
        private Dictionary<string, int> MergeLicensedFeatureCounts(Dictionary<string, int> dictionary, Dictionary<string, int> remoteDictionary)
        {
            try
            {
                // Only the TurboIntValues entry is merged, as a sum: 2 locally and 3 remotely
                // gives 5. If either dictionary lacks the key, null is returned instead.
                dictionary[Globals.TurboIntValues] = dictionary[Globals.TurboIntValues] + remoteDictionary[Globals.TurboIntValues];
            }

            catch
            {
                return null;
            }
            return dictionary;
        }

        #endregion

        /// <summary>
        /// Merges the switch counts into the remote license information and writes them to the remote license.
        /// </summary>
        /// <param name="cachedProductKey"></param>
        /// <param name="switchCounts"></param>
        /// <param name="productName"></param>
        /// <returns></returns>
        private LicenseResponseEnum WriteAndMergeDictionary(string cachedProductKey, Dictionary<string, int> switchCounts, string productName)
        {
            Tuple<string, RemoteDetails> switchResponse =
                _remoteWebApi.MakeRemoteLicensingRequest(ItsAppVersionId.ToString(CultureInfo.InvariantCulture), cachedProductKey);

            string remoteEmail = switchResponse.Item2.Email;
            // The email on the remote license wins; the registering user's email is used only when
            // the remote one is null or empty.
            string email = string.IsNullOrEmpty(remoteEmail) ? _userRegistrationInfo.Email : remoteEmail;

            Dictionary<string, int> remoteDictionary;
            try
            {
                remoteDictionary = _ralnovanLicenseActivator.GetRemoteLicenseInformation();
            }
            catch (LicenseHelperException)
            {
                return LicenseResponseEnum.CommunicationsError;
            }

            LicenseResponseEnum mergeResult;
            // StandardProduct only fills in missing counts (case-insensitive match); every other
            // product adds the TurboIntValues counts together.
            if (string.Equals(productName, "StandardProduct", StringComparison.OrdinalIgnoreCase))
            {
                mergeResult = AddMissingLicensedFeatureCounts(remoteDictionary, switchCounts);
            }
            else
            {
                remoteDictionary = MergeLicensedFeatureCounts(remoteDictionary, switchCounts);
                mergeResult = remoteDictionary == null
                    ? LicenseResponseEnum.ErrorModifyingDictionary
                    : LicenseResponseEnum.Genuine;
            }

            if (mergeResult != LicenseResponseEnum.Genuine)
            {
                return mergeResult;
            }

            // The merged counts are written back as one JSON string under the feature name
            // SwitchCounts.
            string switchCountsValue = JsonConvert.SerializeObject(remoteDictionary);

            List<Feature> features = new List<Feature>();
            features.Add(new Feature() { Name = "SwitchCounts", Value = switchCountsValue });

            string switchResult = _remoteWebApi.SetRemoteFeatures(switchResponse.Item1, 0, email,
                features.Select(feature => feature.Name).ToArray(),
                features.Select(feature => feature.Value).ToArray());

            // The set-features result is checked by its text prefix, and the method throws
            // LicensingErrorException rather than returning a status, so callers have to handle
            // the exception.
            if (!switchResult.StartsWith("Error: "))
            {
                throw new LicensingErrorException(switchResult);
            }

            return LicenseResponseEnum.Genuine;
        }

        /// <summary>
        /// Registers the product key with the remote license and returns the remote switch counts.
        /// </summary>
        /// <param name="cachedProductKey"> The product key to register.</param>
        /// <param name="cachedEmail"> The email to register.</param>
        /// <param name="switchCounts"> The dictionary holding the remote switch counts.</param>
        /// <returns>The switch response.</returns>
        private LicenseResponseEnum GetSwitchCountsFromRemoteLicense(string cachedProductKey, string cachedEmail, out Dictionary<string, int> switchCounts)
        {
            Tuple<string, RemoteDetails> switchResponse =
                _remoteWebApi.MakeRemoteLicensingRequest(ItsAppVersionId.ToString(CultureInfo.InvariantCulture),
                    _userRegistrationInfo.ProductKey);

            List<Feature> features = new List<Feature>();
            features.Add(new Feature() { Name = "ProductKey", Value = cachedProductKey });

            // A non-null RegisteredProductKey feature marks the key as already registered, and the
            // remote features are then left untouched.
            bool isAlreadyRegistered = _ralnovanLicenseActivator.GetFeature("RegisteredProductKey").Value != null;
            if (!isAlreadyRegistered)
            {
                _ralnovanLicenseActivator.StoreRemoteDetails(switchResponse.Item2, features);

                // Email is sent as a feature only when it is not blank.
                if (!string.IsNullOrWhiteSpace(cachedEmail))
                {
                    features.Add(new Feature() { Name = "Email", Value = cachedEmail });
                }

                string switchResult = _remoteWebApi.SetRemoteFeatures(switchResponse.Item1, 0, cachedEmail,
                    features.Select(feature => feature.Name).ToArray(),
                    features.Select(feature => feature.Value).ToArray());

                if (!switchResult.StartsWith("Error: "))
                {
                    throw new LicensingErrorException(switchResult);
                }
            }

            try
            {
                switchCounts = _ralnovanLicenseActivator.GetRemoteLicenseInformation();
            }
            catch (LicenseHelperException)
            {
                // The out parameter must be assigned on every path, so an empty dictionary goes
                // with the CommunicationsError result.
                switchCounts = new Dictionary<string, int>();
                return LicenseResponseEnum.CommunicationsError;
            }

            // An already registered key reports ErrorModifyingDictionary even though the counts
            // were read, which keeps the upgrade from merging them a second time.
            return isAlreadyRegistered
                ? LicenseResponseEnum.ErrorModifyingDictionary
                : LicenseResponseEnum.Genuine;
        }

        /// <summary>
        /// Registers the product features with the remote license.
        /// </summary>
        /// <returns>The license response enum.</returns>
        private LicenseResponseEnum RegisterProductFeatures()
        {
            Tuple<string, RemoteDetails> remoteLicense =
                _remoteWebApi.MakeRemoteLicensingRequest(ItsAppVersionId.ToString(CultureInfo.InvariantCulture),
                    _userRegistrationInfo.ProductKey);

            RegisterRemoteFeatures(remoteLicense);

            return LicenseResponseEnum.Genuine;
        }

        /// <summary>
        /// Collects the features, lets the injectors add theirs and writes them to the remote license.
        /// </summary>
        /// <param name="remoteLicense"></param>
        private void RegisterRemoteFeatures(Tuple<string, RemoteDetails> remoteLicense)
        {
            string licenseId = remoteLicense.Item1;
            // Nothing is written when no license id came back.
            if (licenseId == null)
            {
                return;
            }

            // A remote license that already has an email is treated as registered and left as it
            // is.
            if (!string.IsNullOrWhiteSpace(remoteLicense.Item2.Email))
            {
                return;
            }

            string email = _userRegistrationInfo.Email;
            List<Feature> features = _ralnovanLicenseActivator.GetFeatures(remoteLicense.Item2, _userRegistrationInfo);

            // ImportMany is filled by MEF composition; until then the field can be null, and
            // injectors are skipped.
            if (_injectableFeatures != null)
            {
                foreach (ILicenseFeatureInjector injector in _injectableFeatures)
                {
                    // Each injector may add to or change the shared feature list before it is
                    // sent, in the order MEF supplies them.
                    injector.InjectFeatures(features, remoteLicense);
                }
            }

            string switchResult = _remoteWebApi.SetRemoteFeatures(licenseId, 0, email,
                features.Select(feature => feature.Name).ToArray(),
                features.Select(feature => feature.Value).ToArray());

            if (!switchResult.StartsWith("Error: "))
            {
                throw new LicensingErrorException(switchResult);
            }
        }
    }
}
