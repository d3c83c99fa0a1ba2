/*
 * Supplies the Office edition's registration details to the shared
 * BaseInssiderRegistrationInfoProvider through overrides: the title icon, data-file path, logo,
 * name, version values, and the purchase, trial and post-licence links. Because it is exported
 * under that base type, it fills the _appRegistrationInfoProvider import in
 * InssiderLicenseService.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.LicenseModule.Enums;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.Winssider.Services
{
    [Export]
    [Export(typeof(BaseInssiderRegistrationInfoProvider))]
    public class WinssiderOfficeRegistrationInfoProvider : BaseInssiderRegistrationInfoProvider
    {
        /// <summary>
        /// ItsApplicationName returns this value, so this is what the base provider receives as the
        /// application name.
        /// </summary>
        private const string RALNOVAN_OFFICE_APPLICATION_GUID = "inSSIDer Office";
        private const string RALNOVAN_WINSSIDER_VERSION_GUID = "70149b02515b3bb20dd492.47983420";

        private const string OFFICE_BUY_NOW_URL =
            "http://www2.vendor.example/inssider-office-purchase";

        private const string OFFICE_POST_LICENSED_URL =
            "http://www2.vendor.example/office-post-licensed";

        private const string OFFICE_REQUEST_TRIAL_URL =
            "http://www2.vendor.example/inssider-office-trial-request";

        protected override string ItsTitleIcon
        {
            get { return @"Icons\RalnoVan_Titlebar_wInssider-Office.ico"; }
        }

        /// <summary>
        /// A relative path, so it resolves against the process's current working directory rather
        /// than the executable's folder.
        /// </summary>
        protected override string ItsDatFullPath
        {
            get { return @".\Winssider\WinssiderOLD.dat"; }
        }

        protected override string ItsApplicationLogo
        {
            get { return @"/Resources/Images/Dashboard/svg/RalnoVan_logo_wInssider_Office_svg.png"; }
        }

        protected override string ItsApplicationName
        {
            get { return RALNOVAN_OFFICE_APPLICATION_GUID; }
        }

        protected override string ItsPostLicensedUrl
        {
            get { return OFFICE_POST_LICENSED_URL; }
        }

        protected override string ItsVersionGuid
        {
            get { return RALNOVAN_WINSSIDER_VERSION_GUID; }
        }

        protected override int ItsVersionId
        {
            get { return 165; }
        }

        /// <summary>
        /// Public, unlike the other overrides, so callers outside the provider hierarchy can read
        /// the buy-now and trial links.
        /// </summary>
        public override string ItsBuyNowUrl
        {
            get { return OFFICE_BUY_NOW_URL; }
        }

        public override string ItsRequestTrialUrl
        {
            get { return OFFICE_REQUEST_TRIAL_URL; }
        }
    }
}
