/*
 * Keeps license details in the local-machine registry in step with license events raised
 * elsewhere. The constructor subscribes two handlers on the event aggregator: a successful key
 * registration runs RefreshLicenseState, and a license verification runs VerifyStoredLicense. For
 * a Pro license, both handlers serialize the product key to JSON and write it to one registry
 * value. Registration also asks the remote license API for the key's activations and stores an
 * encoded status built from them. Registering a Trial license instead blanks two other values, and
 * every read and write uses the same imported registry path.
 */
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.LicenseModule.Helpers;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.LicenseModule.Properties;
using Serilog;


namespace RalnoVan.LicenseModule.Services
{
    using IRegistryIO = RalnoVan.Infrastructure.Interfaces.IRegistryIO;
    using Resources = RalnoVan.LicenseModule.Properties.Resources;
    using License = RalnoVan.LicenseModule.Models.License;
    /// <summary>
    /// The MEF container builds this through the importing constructor, and the event subscriptions
    /// are made there, so the handlers are active as soon as an instance exists.
    /// </summary>
    [Export]
    public class LocalLicenseStorageService
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IRegistryIO _registryIO;
        private readonly ILicenseWebApi _licenseWebApi;
        /// <summary>
        /// Registry key path imported by contract name; every value this class reads or writes
        /// lives under it.
        /// </summary>
        private readonly string _licenseRegistryPath;

        [ImportingConstructor]
        public LocalLicenseStorageService(IEventAggregator eventAggregator, IRegistryIO registryIO, ILicenseWebApi licenseWebApi, [Import("STORED_LICENSE_REGISTRY_PATH")] String licenseRegistryPath)
        {
            _eventAggregator = eventAggregator;
            _registryIO = registryIO;
            _licenseRegistryPath = licenseRegistryPath;
            ConfigureEventListeners();
            _licenseWebApi = licenseWebApi;
        }

        private void ConfigureEventListeners()
        {
            _eventAggregator.GetEvent<KeySuccessfullyRegisteredEvent>().Subscribe(SaveLicenseAsync);
            _eventAggregator.GetEvent<LicenseVerifiedEvent>().Subscribe(CheckLicenseAsync);
        }

        private void SaveLicenseAsync(License license)
        {
            RefreshLicenseState(license);
        }

        /// <summary>
        /// Internal virtual, so it can be overridden or called without raising the event. A null
        /// license, or a type other than Pro or Trial, leaves the registry untouched. For Pro, the
        /// key value is written before the remote lookup, so it stays stored even if the lookup
        /// yields nothing or throws.
        /// </summary>
        internal virtual void RefreshLicenseState(License license)
        {
            if (license != null)
            {
                if (license.LicenseType == License.LicenseTypeEnum.Pro)
                {
                    string licenseAsJson = JsonConvert.SerializeObject(license.ProductKey);
                    AddUpgradeKeys(licenseAsJson);
                    AddLicenseInformationToRegistry(licenseAsJson);
                }
                else if (license.LicenseType == License.LicenseTypeEnum.Trial)
                {
                    ClearLicense();
                }
            }
        }

        private void CheckLicenseAsync(License license)
        {
            VerifyStoredLicense(license);
        }

        /// <summary>
        /// Writes the key only when the value checked by LicenseExists is empty, so repeated
        /// verifications do not rewrite it. Unlike registration, no remote lookup or status value
        /// is written here.
        /// </summary>
        private void VerifyStoredLicense(License license)
        {
            if (license != null && license.LicenseType == License.LicenseTypeEnum.Pro && !LicenseExists())
            {
                string licenseAsJson = JsonConvert.SerializeObject(license.ProductKey);
                AddUpgradeKeys(licenseAsJson);
            }
        }

        /// <summary>
        /// Values are overwritten with empty strings rather than removed from the registry.
        /// </summary>
        private void ClearLicense()
        {
            _registryIO.WriteToRegistry(_licenseRegistryPath, Resources.UpgradeKeyRegisteredName, string.Empty, RegistryType.LocalMachine);
            _registryIO.WriteToRegistry(_licenseRegistryPath, Resources.UpgradeKeyName, string.Empty, RegistryType.LocalMachine);
        }

        private bool LicenseExists()
        {
            return !string.IsNullOrEmpty(_registryIO.ReadFromRegistry(_licenseRegistryPath, Resources.StoredLicenseName, RegistryType.LocalMachine));
        }

        private void AddLicenseInformationToRegistry(string license)
        {
            var encoded = GetKeySurveyUsage(license);
            _registryIO.WriteToRegistry(_licenseRegistryPath, Resources.SurveyLicenseName, encoded, RegistryType.LocalMachine);
        }

        private void AddUpgradeKeys(string licenseAsJson)
        {
            _registryIO.WriteToRegistry(_licenseRegistryPath, Resources.LicenseKeyName, licenseAsJson, RegistryType.LocalMachine);
        }

        /// <summary>
        /// Returns an empty string when the remote result, its details or its activation list is
        /// null or empty, or when every activation is null, so those cases store an empty value. A
        /// RemoteResponseException is logged and also yields an empty string, while other
        /// exceptions reach the caller. The key passed in is the JSON form of the product key, not
        /// the raw key.
        /// </summary>
        private string GetKeySurveyUsage(string key)
        {
            try
            {
                var remoteDetails = _licenseWebApi.GetRemoteLicenseDetails(String.Empty, key);

                if (remoteDetails == null || remoteDetails.Item2 == null)
                {
                    return string.Empty;
                }

                List<Act> actList = remoteDetails.Item2.ItsActivationList;

                if (actList == null || !actList.Any())
                {
                    return string.Empty;
                }

                // Null entries are dropped, and only the activation ids feed the status
                // conversion.
                var surveyActs = actList.Where(act => act != null).Select(act => act.ItsId).ToList();

                if (!surveyActs.Any())
                {
                    return string.Empty;
                }

                // The status is passed by ref, so the builder may change it, but the changed value
                // is not used afterwards here.
                int surveyStatus = RemoteResponseHandler.ConvertLicenseStatusToInt(surveyActs);
                return RemoteResponseHandler.BuildLicenseStatusForNetSurvey(ref surveyStatus, RemoteResponseHandler.GetLicenseStatusMessages());
            }
            catch (RemoteResponseException)
            {
                Log.Error(Resources.SurveyNotBlocked);
                return String.Empty;
            }
        }

    }
}
