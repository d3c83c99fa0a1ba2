using RalnoVan.Infrastructure.Utilities;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using wyDay.TurboActivate;

namespace RalnoVan.LicenseModule.Services
{
    using License = RalnoVan.LicenseModule.Models.License;
    /// <summary>
    /// Provides convenient wrapper around TurboActivate library.
    /// </summary>
    [Export(typeof(RalnoVanLicenseActivator))]
    public class RalnoVanLicenseActivator
    {
        /// <summary>
        /// Holds the product details file path from the last CreateActivator call. It is static, so
        /// every instance of this class shares it, while _activator belongs to each instance.
        /// </summary>
        private static string _productKey;
        private TurboActivate _activator;

        // ReSharper disable once InconsistentNaming
        public const int GENUINE_CHECK_PERIOD_DAYS = 30;
        // ReSharper disable once InconsistentNaming
        public const int GENUINE_GRACE_PERIOD_DAYS = 90;

        internal LicenseGraceInfo GraceInfo { get; set; }

        /// <summary>
        /// Extends the trial with the given extension code.
        /// </summary>
        /// <param name="pKey">The extension code.</param>
        /// <returns></returns>
        internal LicenseResponseEnum ActivateKey(string pKey)
        {
            var returnResult = LicenseResponseEnum.Success;

            try
            {
                // Failures other than the two trial extension errors all map to
                // CorporateKeyFeaturesNotFound. This catch must stay last, after the more specific
                // ones.
                _activator.ExtendTrial(pKey, TA_Flags.TA_USER);
            }
            catch (TrialExtUsedException)
            {
                returnResult = LicenseResponseEnum.NoMoreLicensesAllowedError;
            }
            catch (TrialExtExpiredException)
            {
                returnResult = LicenseResponseEnum.KeyRevoked;
            }
            catch (TurboActivateException)
            {
                returnResult = LicenseResponseEnum.CorporateKeyFeaturesNotFound;
            }

            return returnResult;
        }

        internal List<Feature> BuildFeatures(RemoteDetails remoteDetails, UserRegistrationInfo userInfo)
        {
            // This replaces an empty DecodePk with the default key before the features are built,
            // and it changes the caller's userInfo object.
            EnsureDefaults(userInfo);

            var featureListToAdd = new List<Feature>();

            featureListToAdd.Add(new Feature() { Key = Strings.LicenseInfoFeatures_MemberType, Value = userInfo.LicensingMethod });
            featureListToAdd.Add(new Feature() { Key = Strings.LicenseInfoFeatures_ServerId, Value = userInfo.MemberTypeServerId });

            var tempPk = userInfo.DecodePk;
            if (tempPk == null)
                tempPk = string.Empty;
            featureListToAdd.Add(new Feature() { Key = Strings.LicenseInfoFeatures_ProductKey, Value = tempPk });

            this.AddRemoteFeatures(remoteDetails, featureListToAdd);

            return featureListToAdd;
        }

        /// <summary>
        /// Adds the activation date of the remote details when the subscription end date can't be read.
        /// </summary>
        internal void AddRemoteFeatures(RemoteDetails remoteDetails, ICollection<Feature> features)
        {
            DateTime gracePeriodDateTime;

            try
            {
                // When the subscription end date reads without error, nothing is added to the
                // list.
                DateTime.TryParse(_activator.GetFeatureValue(Strings.LicenseInfoFeatures_SoftwareSubscriptionEndDateToken), out gracePeriodDateTime);
            }
            catch (TurboActivateException)
            {
                // First throws an InvalidOperationException when the activation list is empty, and
                // that exception is not caught here.
                var activationDateTime = remoteDetails.ItsActivationList.First().ItsDate;  // could be empty string

                // The same activation date is used for both the subscription end date and the
                // activation date entries.
                features.Add(new Feature { Key = Strings.LicenseInfoFeatures_SoftwareSubscriptionEndDateToken, Value = activationDateTime });
                features.Add(new Feature { Key = Strings.LicenseInfoFeatures_ActivationDateToken, Value = activationDateTime });
            }
        }

        private void EnsureDefaults(UserRegistrationInfo userInfo)
        {
            if (string.IsNullOrEmpty(userInfo.DecodePk))
            {
                userInfo.DecodePk = Strings.LicenseModule_DefaultProductKey;
            }
        }

        internal void SetCredentials(string versionGuid, string productDetailsFile)
        {
            CreateActivator(versionGuid, productDetailsFile);
        }

        private void CreateActivator(string versionGuid, string productDetailsFile)
        {
            // The activator is rebuilt only when the product details file path changes. A call
            // with a new versionGuid but the same file keeps the existing activator.
            if (_productKey != null && _productKey == productDetailsFile)
            {
                return;
            }

            _activator = new TurboActivate(versionGuid, productDetailsFile);
            _productKey = productDetailsFile;
        }

        /// <summary>
        /// Determines whether [is activated].
        /// </summary>
        /// <returns>true / false depending if the user has activated previously.</returns>
        internal bool IsActivated()
        {
            try
            {
                return _activator.IsActivated();
            }
            catch (TurboActivateException)
            {
                // Any library failure is reported as "not activated".
                return false;
            }
        }

        internal bool IsKeyMissing()
        {
            try
            {
                // The key counts as missing both when the feature value is null and when it cannot
                // be read at all.
                return _activator.GetFeatureValue(Strings.TrialCountPlugin_DocumentStore) == null;
            }
            catch (TurboActivateException)
            {
                return true;
            }
        }

        /// <summary>
        /// Returns the remaining trial days, or 0 when they can't be read.
        /// </summary>
        internal uint GetActivationFlags()
        {
            try
            {
                return _activator.TrialDaysRemaining(TA_Flags.TA_USER);
            }
            catch (TurboActivateException)
            {
                // 0 also covers an expired trial, so callers cannot tell a failed read from no
                // days left.
                return 0;
            }
        }

        internal DateTime? ResolveExpiryDate(out LicenseResponseEnum responseResult, Func<LicenseResponseEnum> doGenuineCheck, Func<string> getExpiryValue)
        {
            var json = string.Empty;

            responseResult = doGenuineCheck();
            // When RecheckOnFailure is set, a NotGenuineError gets exactly one more genuine check,
            // and the second result replaces the first. Any other result is kept as it is.
            if (responseResult == LicenseResponseEnum.NotGenuineError && GraceInfo.RecheckOnFailure)
            {
                responseResult = doGenuineCheck();
            }

            // Any exception while reading the expiry feature gives null, which sends the caller
            // down the trial path instead of the subscription path.
            try
            {
                json = getExpiryValue();
            }
            catch (Exception)
            {
                return null;
            }

            if (string.IsNullOrEmpty(json))
            {
                return null;
            }

            // DateTime.Parse throws a FormatException on text it cannot read, and that exception
            // is not caught here.
            return DateTime.Parse(json);
        }

        private string GetExpiryFeatureValue()
        {
            return _activator.GetFeatureValue(Strings.LicenseModule_ExpiryDate_Feature);
        }

        public LicenseResponse GetCachedLicense(string productKey, ILicenseFeatureExtractor licenseFeatureExtractor = null)
        {
            var isActivated = false;
            // Mapped errors leave isActivated false, so any failure here leads to the trial being
            // started through BuildLicenseResponse.
            RunWithErrorMapping(() =>
            {
                isActivated = _activator.IsActivated();
                return LicenseResponseEnum.Success;
            });

            if (!isActivated)
            {
                return BuildLicenseResponse();
            }

            var productDetails = ProductDetailsTranslator.Translate(productKey);
            var gracePeriodStartDateTime = default(DateTime);
            var licenseType = License.LicenseTypeEnum.NotAvailable;

            Func<LicenseResponseEnum> resolveActivation = () =>
            {
                Dictionary<string, int> features;
                LicenseResponseEnum response;

                if (!FailedToLoadUserRegistrationInfo(productDetails, out features, out response))
                {
                    return EvaluateLicense(features, ref gracePeriodStartDateTime, ref licenseType);
                }

                return response;
            };

            var result = RunWithErrorMapping(resolveActivation);

            // On this result a genuine check is still run and its result is discarded. The caller
            // gets a new default license, not one built from partial data.
            if (result == LicenseResponseEnum.InvalidLicenseFileJson)
            {
                OtherLogger.LogToFile("Feature value is null due to not activated and no internet connection and trial period expired.");
                RunGenuineCheck();
                return new LicenseResponse(result, LicenseFactory.GetNewLicense());
            }

            var license = new License();

            license.ItsLicenseType = licenseType;
            license.ItsProductDetails = productDetails;
            license.ItsGracePeriodStartDateTime = gracePeriodStartDateTime;
            // The remaining trial days are stored as the grace period length. If they cannot be
            // read, this is 0.
            license.ItsNumDaysInGracePeriod = (int)GetActivationFlags();

            return new LicenseResponse(result, license);
        }

        /// <summary>
        /// Reads the registration values and the feature map; returns true when that failed.
        /// </summary>
        private bool FailedToLoadUserRegistrationInfo(UserRegistrationInfo userInfo, out Dictionary<string, int> featureValue, out LicenseResponseEnum response)
        {
            featureValue = new Dictionary<string, int>();

            try
            {
                userInfo.Email = _activator.GetFeatureValue(Strings.LicenseModule_Email);
                userInfo.LicensingMethod = _activator.GetFeatureValue(Strings.LicenseModule_LicensingMethod);
            }
            catch (TurboActivateException)
            {
                response = LicenseResponseEnum.UserRegistrationInfoFeatureValueIsNull;
                return true;
            }
            catch (AccessViolationException)
            {
                response = LicenseResponseEnum.DefaultError;
                return true;
            }

            // This read sits outside the try blocks, so its exceptions reach RunWithErrorMapping
            // in the caller rather than being turned into a response here.
            userInfo.DecodePk = _activator.GetFeatureValue(Strings.LicenseModule_MemberTypeServerId, Strings.LicenseModule_MemberTypeServerDefaultId);

            try
            {
                featureValue = ReadFeatureMap();
            }
            catch (LicenseHelperException)
            {
                // Only a bad feature map produces InvalidLicenseFileJson at this stage.
                // GetCachedLicense treats that value as the case where it hands back a fresh
                // license.
                response = LicenseResponseEnum.InvalidLicenseFileJson;
                return true;
            }
            response = LicenseResponseEnum.Success;
            return false;
        }

        private LicenseResponseEnum EvaluateLicense(Dictionary<string, int> features, ref DateTime gracePeriodStart, ref License.LicenseTypeEnum licenseType)
        {
            return EvaluateLicenseDetailed(features, ref gracePeriodStart, ref licenseType, DoGenuineCheck, GetExpiryFeatureValue, GetGraceStartDate);
        }

        internal LicenseResponseEnum EvaluateLicenseDetailed(Dictionary<string, int> features, ref DateTime gracePeriodStart, ref License.LicenseTypeEnum licenseType, Func<LicenseResponseEnum> doGenuineCheck, Func<string> getExpiryValue, Func<DateTime?> getGraceStartDate)
        {
            LicenseResponseEnum licenseResponseEnum;
            var expiryDateTime = ResolveExpiryDate(out licenseResponseEnum, doGenuineCheck, getExpiryValue);
            var gracePeriodDateTime = getGraceStartDate();

            if (expiryDateTime.HasValue)
            {
                return ApplyExpiryDate(gracePeriodDateTime, licenseResponseEnum, expiryDateTime, ref gracePeriodStart, ref licenseType);
            }

            return ApplyTrialFeatures(features, gracePeriodDateTime, licenseResponseEnum, ref gracePeriodStart, ref licenseType);
        }

        private LicenseResponseEnum ApplyExpiryDate(DateTime? gracePeriodDateTime, LicenseResponseEnum licenseResponseEnum, DateTime? expiryDateTime, ref DateTime gracePeriodStart, ref License.LicenseTypeEnum licenseType)
        {
            // The subscription path requires that no grace start feature exists. A license that
            // carries both an expiry date and a grace start is reported as InvalidLicenseFileJson.
            if (gracePeriodDateTime.HasValue)
            {
                return LicenseResponseEnum.InvalidLicenseFileJson;
            }

            gracePeriodStart = expiryDateTime.Value;
            // The genuine result decides between the genuine and not-genuine subscription types.
            // Any other failing response is still returned as the result.
            licenseType = licenseResponseEnum == LicenseResponseEnum.NotGenuineError ? License.LicenseTypeEnum.SubscriptionNotGenuine : License.LicenseTypeEnum.Subscription;
            return licenseResponseEnum;
        }

        private LicenseResponseEnum ApplyTrialFeatures(Dictionary<string, int> features, DateTime? gracePeriodDateTime, LicenseResponseEnum licenseResponseEnum, ref DateTime gracePeriodStart, ref License.LicenseTypeEnum licenseType)
        {
            // The trial path is the mirror case. Without an expiry date, a grace start date is
            // required, and having neither is reported as InvalidLicenseFileJson.
            if (!gracePeriodDateTime.HasValue)
            {
                return LicenseResponseEnum.InvalidLicenseFileJson;
            }

            gracePeriodStart = ComputeNextCheckDate(features, gracePeriodDateTime.Value);
            licenseType = licenseResponseEnum == LicenseResponseEnum.NotGenuineError ? License.LicenseTypeEnum.TrialNotGenuine : License.LicenseTypeEnum.Trial;
            return licenseResponseEnum;
        }

        private DateTime? GetGraceStartDate()
        {
            string value;
            DateTime gracePeriodDateTime;

            try
            {
                value = _activator.GetFeatureValue(Strings.LicenseModule_GraceStart_Feature);
            }
            catch (TurboActivateException)
            {
                return null;
            }

            if (!DateTime.TryParse(value, out gracePeriodDateTime))
            {
                // A grace start feature that exists but cannot be parsed throws. Only a failed
                // read counts as "no grace start".
                throw new FormatException();
            }

            return gracePeriodDateTime;
        }

        /// <summary>
        /// Reads the feature map from the license.
        /// throws LicenseHelperException
        /// </summary>
        /// <returns></returns>
        internal Dictionary<string, int> ReadFeatureMap()
        {
            var json = _activator.GetFeatureValue(Strings.LicenseModule_TestCheck_Feature);

            Dictionary<string, int> features;

            try
            {
                features = JsonConvert.DeserializeObject<Dictionary<string, int>>(json);

                // A JSON literal null deserializes without error but yields null, so it is treated
                // as a load failure as well.
                if (features == null)
                {
                    OtherLogger.LogToFile(Strings.ErrorLoadingLicenseFile);
                    throw new LicenseHelperException();
                }
            }
            catch (JsonReaderException ex)
            {
                // Both JSON failure kinds are logged and then rethrown as LicenseHelperException,
                // which is the only exception callers catch for a bad map.
                Logging.LogException(Strings.ErrorLoadingLicenseFile, ex);
                throw new LicenseHelperException();
            }
            catch (JsonSerializationException ex)
            {
                Logging.LogException(Strings.ErrorLoadingLicenseFile, ex);
                throw new LicenseHelperException();
            }

            return features;
        }

        internal DateTime ComputeNextCheckDate(Dictionary<string, int> features, DateTime gracePeriodStart)
        {
            // Only the first entry of the map is used, in the order the JSON gave it. An empty map
            // makes First throw an InvalidOperationException. For example, a grace start of 1
            // March with a first entry of 14 gives 15 March.
            var minTrialDays = features.First();

            return gracePeriodStart.AddDays(minTrialDays.Value);
        }

        /// <summary>
        /// Starts the trial and returns a license with the remaining trial days.
        /// </summary>
        internal LicenseResponse BuildLicenseResponse()
        {
            License license = LicenseFactory.GetNewLicense();

            Func<LicenseResponseEnum> tempFunc2 = (() =>
             {
                 uint days = 0;

                 try
                 {
                     // The trial exceptions caught here are only logged. Other TurboActivate
                     // exceptions escape this lambda and are mapped by RunWithErrorMapping.
                     _activator.UseTrial(TA_Flags.TA_USER, null);
                     days = GetActivationFlags();
                 }
                 catch (NoMoreTrialsAllowedException)
                 {
                     OtherLogger.LogToFile("NoMoreTrialsAllowedException");
                 }
                 catch (TrialExpiredException)
                 {
                     OtherLogger.LogToFile("TrialExpiredException");
                 }
                 catch (AlreadyVerifiedTrialException)
                 {
                     OtherLogger.LogToFile("AlreadyVerifiedTrialException");
                 }

                 // Only a positive day count upgrades the license. After a swallowed trial
                 // exception the default license is returned, still with Success.
                 if (days > 0)
                 {
                     license.ItsNumDaysInGracePeriod = (int)days;
                     license.ItsLicenseType = License.LicenseTypeEnum.Full;
                 }

                 return LicenseResponseEnum.Success;
             });

            var responseResult = RunWithErrorMapping(tempFunc2);

            return new LicenseResponse(
                responseResult,
                license
            );
        }

        /// <summary>
        /// The specific TurboActivate exceptions must stay ahead of the TurboActivateException
        /// catch, because C# rejects a derived-type catch placed after its base type. Exceptions
        /// not listed here propagate to the caller.
        /// </summary>
        internal LicenseResponseEnum RunWithErrorMapping(Func<LicenseResponseEnum> outerFunc)
        {
            try
            {
                return outerFunc();
            }
            catch (ProductDetailsException)
            {
                return LicenseResponseEnum.ProductDetailsException;
            }
            catch (InvalidProductKeyException)
            {
                return LicenseResponseEnum.InvalidProductKeyError;
            }
            catch (InternetException)
            {
                return LicenseResponseEnum.InternetNotAvailableError;
            }
            catch (PkeyMaxUsedException)
            {
                return LicenseResponseEnum.NoMoreLicensesAllowedError;
            }
            catch (PkeyRevokedException)
            {
                return LicenseResponseEnum.KeyRevoked;
            }
            catch (COMException)
            {
                // A COMException is reported the same way as a network failure.
                return LicenseResponseEnum.InternetNotAvailableError;
            }
            catch (DateTimeException)
            {
                return LicenseResponseEnum.ClockSkew;
            }
            catch (IndexOutOfRangeException)
            {
                return LicenseResponseEnum.DefaultError;
            }
            catch (TurboActivateException)
            {
                return LicenseResponseEnum.DefaultError;
            }
        }

        /// <summary>
        /// Replaces the current activation with the given product key.
        /// </summary>
        internal LicenseResponseEnum ActivateNewKey(string productKey)
        {
            Func<LicenseResponseEnum> tempFunc2 = (() =>
            {
                try
                {
                    OtherLogger.LogToFile("Attempting to Deactivate() machine.");
                    // A failed deactivation is ignored so that a new key can still be saved when
                    // nothing was active before.
                    _activator.Deactivate(false);
                }
                catch (TurboActivateException)
                {
                }

                // The result of this genuine check is discarded. Only the check after activation
                // decides the returned value.
                CheckGenuineState();

                // Activation is attempted only after the key has been accepted and saved for all
                // users (TA_SYSTEM). A rejected key returns InvalidProductKeyError without
                // contacting the server.
                if (_activator.CheckAndSavePKey(productKey, TA_Flags.TA_SYSTEM))
                {
                    _activator.Activate(null);
                    return CheckGenuineState();
                }

                return LicenseResponseEnum.InvalidProductKeyError;
            });

            return RunWithErrorMapping(tempFunc2);
        }

        private LicenseResponseEnum RunGenuineCheck()
        {
            return DoGenuineCheck();
        }

        internal LicenseResponseEnum SetAndValidate(string versionGuid, string productDetailsFile)
        {
            SetCredentials(versionGuid, productDetailsFile);
            return CheckGenuineState();
        }

        internal LicenseResponseEnum CheckGenuineState()
        {
            return RunWithErrorMapping(QueryGenuineState);
        }

        public LicenseResponseEnum DoGenuineCheck()
        {
            return DoGenuineCheck(GetGenuineResult, IsDeactivated);
        }

        public LicenseResponseEnum DoGenuineCheck(Func<IsGenuineResult> getGenuineResult, Func<bool> isDeactivated)
        {
            Func<LicenseResponseEnum> tempFunc2 = (() =>
            {
                var result = getGenuineResult();

                switch (result)
                {
                    case IsGenuineResult.Genuine:
                    case IsGenuineResult.GenuineFeaturesChanged:
                        return LicenseResponseEnum.Success;
                    case IsGenuineResult.InternetError:
                        return LicenseResponseEnum.NoInternetError;
                    case IsGenuineResult.NotGenuine:
                        // A NotGenuine result on a machine that is no longer activated is reported
                        // as DefaultError rather than NotGenuineError.
                        return isDeactivated()
                            ? LicenseResponseEnum.DefaultError
                            : LicenseResponseEnum.NotGenuineError;
                    default:
                        return LicenseResponseEnum.DefaultError;
                }
            });

            return RunWithErrorMapping(tempFunc2);
        }

        /// <summary>
        /// Retrieve TurboActivate.IsGenuine IsGenuineResult enum
        /// </summary>
        private IsGenuineResult GetGenuineResult()
        {
            // When no GraceInfo is set, the checks fall back to the constants: one online check
            // every 30 days and a 90-day grace period.
            var daysBetweenChecks = GraceInfo != null ? GraceInfo.DaysBetweenChecks : (uint)GENUINE_CHECK_PERIOD_DAYS;
            var graceDays = GraceInfo != null ? GraceInfo.GracePeriodDays : (uint)GENUINE_GRACE_PERIOD_DAYS;

            return _activator.IsGenuine(daysBetweenChecks,
                                graceDays,
                                false,
                                false);
        }

        private bool IsDeactivated()
        {
            return !_activator.IsActivated();
        }

        /// <summary>
        /// Gets the stored product key, or null when none can be read.
        /// </summary>
        /// <returns></returns>
        public string GetStoredProductKey()
        {
            try
            {
                return _activator.GetPKey();
            }
            catch (TurboActivateException)
            {
                // A null result means no key is stored or the key could not be read.
                return null;
            }
        }

        /// <summary>
        /// Returns the feature with its value, or without a value when it can't be read.
        /// </summary>
        public Feature GetIndividualFeature(string feature)
        {
            var fObject = new Feature();
            fObject.Key = feature;
            try
            {
                fObject.Value = _activator.GetFeatureValue(feature);
                return fObject;
            }
            catch (TurboActivateException)
            {
                return fObject;
            }
        }

        public bool Deactivate()
        {
            OtherLogger.LogToFile("Deactivate() called.");

            var returnValue = true;

            try
            {
                // When no activator has been created yet, nothing is attempted and true is
                // returned.
                _activator?.Deactivate(true);
            }
            catch (TurboActivateException)
            {
                OtherLogger.LogToFile("Unable to Deactivate product as there is no product registered");
                returnValue = false;
            }

            return returnValue;
        }

        public bool Activate()
        {
            var returnValue = true;
            try
            {
                OtherLogger.LogToFile("Activate() called.");
                _activator.Activate(null);
            }
            catch (TurboActivateException)
            {
                OtherLogger.LogToFile("Unable to complete activation, likely there is no Product Key registered");
                returnValue = false;
            }
            return returnValue;
        }

        internal string ResolveProductKey()
        {
            var json = string.Empty;

            // Read errors are mapped and then ignored, so the result is an empty string whenever
            // the feature cannot be read.
            RunWithErrorMapping(() =>
            {
                json = _activator.GetFeatureValue(Strings.LicenseDataValidator_KeyUsedWhileOffline);
                return LicenseResponseEnum.Success;
            });

            return json;
        }

        private LicenseResponseEnum QueryGenuineState()
        {
            // This uses the library's IsGenuine overload without parameters, not the check
            // interval and grace days from GraceInfo. Every non-genuine result becomes
            // DefaultError.
            var result = _activator.IsGenuine();

            if (result == IsGenuineResult.Genuine || result == IsGenuineResult.GenuineFeaturesChanged)
            {
                return LicenseResponseEnum.Success;
            }

            return LicenseResponseEnum.DefaultError;
        }
    }
}
