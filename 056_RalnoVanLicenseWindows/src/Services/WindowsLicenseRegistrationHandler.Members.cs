using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.CommandLine;
using RalnoVan.LicenseModule.Models;

namespace RalnoVan.License.Windows.Services
{
    /// <summary>
    /// The handler's own members its other file calls and no file holds, written from those calls.
    /// </summary>
    public partial class WindowsLicenseRegistrationHandler
    {
        /// <summary>
        /// The text shown instead of the cached licence's state when there is no connection to check
        /// the product code with.
        /// </summary>
        private static string GetProductCodeError()
        {
            return "No internet connection: the product code cannot be checked.";
        }

        /// <summary>
        /// Tells the user the outcome of an enterprise key check in the registration window.
        /// </summary>
        private void EnterpriseKeyVerified(string outcome)
        {
            ShowLicensingErrorMessageDialog(outcome);
        }

        /// <summary>
        /// Removes the activation of an enterprise key that failed its check.
        /// </summary>
        private void ResetEnterpriseKey()
        {
            _licenseService.DeactivateHard();
        }

        private static CommandLineOptions GetCommandLineArgs()
        {
            return CommandLineParser<CommandLineOptions>.Parse();
        }

        private static LicenseGraceInfo ParseGraceDaysFromSettings(IAppSettingsAccessor settingsAccessor, uint checkDays, uint graceDaysLeft)
        {
            return new LicenseGraceInfo(settingsAccessor, checkDays, graceDaysLeft);
        }
    }
}
