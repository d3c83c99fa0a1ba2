using System;
using System.Collections.Generic;
using RalnoVan.LicenseModule.Models;
using wyDay.TurboActivate;

namespace RalnoVan.LicenseModule.Services
{
    /// <summary>
    /// The calls the license services make on the activator, each joined to the member above that
    /// does the work.
    /// </summary>
    public partial class RalnoVanLicenseActivator
    {
        /// <summary>
        /// The licence host the activator talks to; null until credentials are set.
        /// </summary>
        public TurboActivate TurboActivate { get { return _activator; } }

        public string ProductName { get; set; }

        /// <summary>
        /// The product key the licence host holds, read by SetCachedEmailAndUserDataValue; null
        /// when it holds none.
        /// </summary>
        public string CachedEmailAndProductKey { get; private set; }

        /// <summary>
        /// The licence host vouches for its key only while the product is activated.
        /// </summary>
        public bool IsProductKeyValid { get { return IsActivated(); } }

        public LicenseGraceInfo LicenseGraceInformation { get { return GraceInfo; } set { GraceInfo = value; } }

        /// <summary>
        /// Points the activator at the product's version and details file, then caches the key the
        /// licence host holds for it.
        /// </summary>
        public void SetCachedEmailAndUserDataValue(string versionGuid, string productDetailsFile)
        {
            SetCredentials(versionGuid, productDetailsFile);
            CachedEmailAndProductKey = GetStoredProductKey();
        }

        public void RefreshLicense(string versionGuid, string productDetailsFile)
        {
            SetAndValidate(versionGuid, productDetailsFile);
        }

        public Feature GetFeature(string feature)
        {
            return GetIndividualFeature(feature);
        }

        public LicenseResponseEnum ExecuteActivation(Func<LicenseResponseEnum> activation)
        {
            return RunWithErrorMapping(activation);
        }

        public LicenseResponseEnum ActivateWithProductKey(string productKey)
        {
            return ActivateNewKey(productKey);
        }

        /// <summary>
        /// Renews the activation of the key the licence host holds for the application.
        /// </summary>
        public bool Reactivate(string appId)
        {
            return Activate();
        }

        public LicenseResponseEnum ExtendTrial(string extensionCode)
        {
            return ActivateKey(extensionCode);
        }

        /// <summary>
        /// The feature map of the license; a license whose map cannot be read throws
        /// LicenseHelperException, as a bad map does.
        /// </summary>
        public Dictionary<string, int> GetRemoteLicenseInformation()
        {
            try
            {
                return ReadFeatureMap();
            }
            catch (TurboActivateException)
            {
                throw new LicenseHelperException();
            }
        }

        public void StoreRemoteDetails(RemoteDetails remoteDetails, List<Feature> features)
        {
            AddRemoteFeatures(remoteDetails, features);
        }

        public List<Feature> GetFeatures(RemoteDetails remoteDetails, UserRegistrationInfo userInfo)
        {
            return BuildFeatures(remoteDetails, userInfo);
        }

        /// <summary>
        /// The genuine check the registration handler runs when the connection comes back.
        /// </summary>
        public LicenseResponseEnum DoImmediateGenuineLicenseCheck()
        {
            return DoGenuineCheck();
        }

        public LicenseResponseEnum DoGeniueLicenseCheck()
        {
            return DoGenuineCheck();
        }

        /// <summary>
        /// Takes a licence and a download token given on the command line. The program's command
        /// line declares no licence option (ChanalyzerCommandLineOptions.HasLicenseOptions is always
        /// false), so there is nothing to take: it activates nothing and stores nothing.
        /// </summary>
        public void SetLicenseAndDownloadToken()
        {
        }
    }
}
