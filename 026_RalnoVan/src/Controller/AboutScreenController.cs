/*
 * Builds the text and image shown in the About dialog from the app name, version, image, license,
 * signed-in user and active sweep device, then shows the dialog modally. The constructor fills an
 * AboutInfo once and then applies the license details and the user details in that order. When
 * both a known license and an authenticated user are present, the user's email replaces the
 * licensee line the license wrote. ShowAboutInfo only displays what the constructor gathered;
 * nothing is refreshed afterwards.
 */
using System;
using System.Drawing;
using RalnoVan.Helper;
using RalnoVan.View;
using RalnoVan.LicenseModule.Models;
using RalnoVan.Provisioning.Models;
using RalnoVan.Resources.Properties;
using RalnoVan.WiSpy.Configs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RalnoVan.WiSpy.Enums;


namespace RalnoVan.Controller
{
    using License = RalnoVan.LicenseModule.Models.License;
    using Settings = RalnoVan.Resources.Properties.Settings;
    public partial class AboutScreenController
    {
        #region Fields and Properties

        readonly AboutInfo _itsAboutInfo;
        License _itsLicense;
        User _itsUser;  /// Could Be Null.
        #endregion


        #region Constructors and Initialization

        public AboutScreenController(string name, string displayname, Version version, Image aboutImage, License currentLicense, User currentUser,
            DeviceIdentifier activeSweepDeviceIdentifier)
        {
            _itsLicense = currentLicense;
            _itsUser = currentUser; // Could Be Null.

            this._itsAboutInfo = new AboutInfo
            {
                ItsHasLicenseFlag = currentUser == null,
                ItsAppName = name,
                ItsAppDisplayName = String.Format("{0} {1}", Resources.Properties.Resources.About, displayname),
                ItsVersion = version.ToString(),
                ItsLinkToWebsite = Settings.Default.RalnoVanSiteLink,
                ItsImage = aboutImage,
                ItsCopyright = ApplicationInformation.GetCopyright(),
                ItsWiSpyDescription =  (activeSweepDeviceIdentifier.ItsHardwareVersion != HardwareVersion.Unknown)
                    ? String.Format("{0} {1}", activeSweepDeviceIdentifier.ItsProductString, activeSweepDeviceIdentifier.ItsSerialNumber)
                    : String.Empty
            };

            // A null license or one of Unknown type leaves the licensee, key, type, entitlement
            // and feature fields unset.
            if (currentLicense != null && currentLicense.ItsLicenseType != License.LicenseTypeEnum.Unknown)
                Licensed(currentLicense);

            // A user that is present but not authenticated adds nothing.
            if (currentUser != null && currentUser.ItsAuthenticatedFlag)
                Licensed(currentUser);
        }

        void Licensed(User licensee)
        {
            _itsAboutInfo.ItsLicensee = String.Format("{0} {1}", Resources.Properties.Resources.LicensedTo, licensee.ItsEmail);
            // The team line is filled only when teamTracking is true; otherwise it is set to an
            // empty string rather than left null.
            _itsAboutInfo.ItsTeamName = teamTracking(licensee) ? String.Format("{0} {1}", Resources.Properties.Resources.TeamName, licensee.ItsSelectedTeam?.ItsName) : "";
        }

        bool teamTracking(User licensee)
        {
            return licensee.ItsSelectedTeam != null && licensee.ItsSupportsTeams;
        }

        /// <summary>
        /// Fills the licensee, entitlement, base key, license type text and enabled features from
        /// one license.
        /// </summary>
        void Licensed(License license)
        {
            this._itsAboutInfo.ItsEntitlement = license.ItsEntitlementExpiration;

            String licensee;
            License.LicenseTypeEnum licenseType = license.ItsLicenseType;
            switch (licenseType)
            {
                case License.LicenseTypeEnum.NotLicensed:
                    licensee = Resources.Properties.Resources.Trial;
                    // For a trial the stored expiration is replaced by today's time plus the
                    // remaining days, so 10 days remaining gives now + 10 days.
                    this._itsAboutInfo.ItsEntitlement = System.DateTime.Now.AddDays(license.ItsTrialDaysRemaining);
                    break;
                default:
                    licensee = string.Empty;
                    break;
            }

            if (license.ItsUserRegistrationInfo != null)
            {
                // Registration info overrides the trial text: Business licenses show the company
                // name, all other types show the user name.
                licensee = (licenseType == License.LicenseTypeEnum.Business) ?
                    license.ItsUserRegistrationInfo.ItsUserCompanyName :
                    license.ItsUserRegistrationInfo.ItsUserName;
            }
            this._itsAboutInfo.ItsLicensee = String.Format("{0} {1}", Resources.Properties.Resources.LicensedTo, licensee);

            if (license.ItsUserRegistrationInfo != null)
            {
                this._itsAboutInfo.ItsBaseKey = license.ItsUserRegistrationInfo.ItsCachedProductKey;
            }

            this._itsAboutInfo.ItsLicenseType = String.Format("{0} {1}", Resources.Properties.Resources.LicenseType, licenseType);

            this._itsAboutInfo.ItsEnabledFeatures = license.ItsFeatures;
        }
        #endregion

        public void ShowAboutInfo()
        {
            // The form is disposed as soon as the modal dialog closes.
            using (AboutForm aboutMode = new AboutForm(_itsAboutInfo))
            {
                aboutMode.ShowDialog();
            }
        }
    }
}
