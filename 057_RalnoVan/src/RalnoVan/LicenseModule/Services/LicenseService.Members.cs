using RalnoVan.LicenseModule.Models;

namespace RalnoVan.LicenseModule.Services
{
    public partial class LicenseService
    {
        public ApplicationRegistrationInfo RegistrationInfo { get; set; }

        /// <summary>
        /// Success is genuine, an internet error is a lost connection, features changed stay so; any
        /// other answer of the licence host (not genuine, no activation) is a bad key.
        /// </summary>
        public LicenseActivationResponseEnum GetLicenseActivationResponseEnum()
        {
            LicenseResponseEnum response = _ralnoVanLicenseActivator.DoGenuineCheck();
            switch (response)
            {
                case LicenseResponseEnum.Success:
                    return LicenseActivationResponseEnum.SUCCESS;
                case LicenseResponseEnum.InternetError:
                    return LicenseActivationResponseEnum.CONNECTIONLOST;
                case LicenseResponseEnum.GenuineFeaturesChanged:
                    return LicenseActivationResponseEnum.GenuineFeaturesChanged;
                default:
                    return LicenseActivationResponseEnum.FAILED_BADKEY;
            }
        }

        public LicenseResponse SetCustomerInformationForUI()
        {
            return GetLicense();
        }
    }
}
