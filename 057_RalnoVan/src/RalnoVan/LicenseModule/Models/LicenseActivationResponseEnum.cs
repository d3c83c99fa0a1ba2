/*
 * Activation outcome codes, with alias names that share the numeric values of existing members.
 */
namespace RalnoVan.LicenseModule.Models
{
    public enum LicenseActivationResponseEnum
    {
        Genuine = 0,
        GenuineGracePeriod = 1,
        GenuineGracePeriodExpired = 2,
        Deactivated = 3,
        InternetError = 4,
        GenuineFeaturesChanged = 5,

        // Names the registration handler uses
        SUCCESS = Genuine,
        CONNECTIONLOST = InternetError,
        /// <summary>
        /// FAILED_BADKEY takes 6, the value after GenuineFeaturesChanged, so it collides with no
        /// earlier member.
        /// </summary>
        FAILED_BADKEY = 6
    }
}
