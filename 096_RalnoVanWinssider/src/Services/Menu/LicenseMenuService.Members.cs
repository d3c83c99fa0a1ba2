using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.LicenseModule.Helpers;

namespace RalnoVan.Winssider.Services.Menu
{
    using License = RalnoVan.LicenseModule.Models.License;

    public partial class LicenseMenuService
    {
        /// <summary>
        /// Puts the days-left item under Help, hidden until a trial licence is told, and follows
        /// licence updates. The item only shows what a licence says; it checks nothing.
        /// </summary>
        public void OnImportsSatisfied()
        {
            _itsHelpMenuItem = _MenuService.ItsMenuFactory.HelpMenuItem;
            _itsDaysLeftMenuItem = new TrialMenuItem(string.Empty, 5);
            _itsDaysLeftMenuItem.ItsEnabledFlag = false;
            _itsDaysLeftMenuItem.ItsVisibilityFlag = false;
            _MenuService.AddMenuItem(_itsDaysLeftMenuItem, _itsHelpMenuItem);
            _itsEventAggregator.GetEvent<LicenseUpdatedEvent>().Subscribe(LicenseUpdatedEventHandler, true);
        }

        /// <summary>
        /// Shows the licence type, and for a trial the days it has left; other licences hide the item.
        /// </summary>
        private void LicenseUpdatedEventHandler(License license)
        {
            _itsLicenseTypeString = (license == null ? License.LicenseTypeEnum.None : license.ItsLicenseType).ToString();
            bool trialFlag = license != null && license.ItsLicenseType == License.LicenseTypeEnum.Trial;
            _itsDaysLeftMenuItem.ItsDisplayText = trialFlag
                ? string.Format("{0}: {1} days left", _itsLicenseTypeString, license.ItsTrialDaysRemaining)
                : _itsLicenseTypeString;
            _itsDaysLeftMenuItem.ItsVisibilityFlag = trialFlag;
        }
    }
}
