/*
 * Exposes application properties backed by an authentication service: a fixed application name and
 * a trial flag taken from the signed-in user or, when there is none, from the license.
 */
using RalnoVan.LicenseModule.Models;

namespace RalnoVan
{
    public class ApplicationProperties : Interface.IApplicationProperties
    {
        public ApplicationProperties(Interface.IChanalyzerAuthenticationService chanalyzerLicenseService)
        {
            ItsChanalyzerLicenseService = chanalyzerLicenseService;
        }

        public string ItsApplicationName
        {
            get { return "ApplicationName"; }
        }

        protected Interface.IChanalyzerAuthenticationService ItsChanalyzerLicenseService { get; set; }

        public bool ItsTrialFlag
        {
            get
            {
                if (ItsChanalyzerLicenseService.ItsUser != null)
                {
                    // A signed-in user decides the flag through its guest flag, and the license is
                    // then not consulted.
                    return ItsChanalyzerLicenseService.ItsUser.ItsGuestFlag;
                }
                else
                {
                    // With no user, only a license of type Trial gives true; every other type
                    // gives false.
                    return ItsChanalyzerLicenseService.ItsLicense.ItsLicenseType == LicenseModule.Models.License.LicenseTypeEnum.Trial;
                }
            }
        }
    }
}
