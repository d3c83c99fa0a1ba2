/*
 * A view model for the trial-expired window that exposes the trial days left, whether the trial
 * has expired, and a command that opens the Inssider purchase page. Each setter raises a change
 * notification so bound controls refresh.
 */
using System.Windows.Input;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Services.LicenseState;
using RalnoVan.Infrastructure;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    public class TrialExpiredWindowViewModel : NotificationObject
    {
        private int _itsTrialDaysRemaining;
        private bool _itsTrialExpiredFlag;

        #region Constructor

        public TrialExpiredWindowViewModel()
        {
            // The purchase command opens the URL from LicenseType.Inssider.GetPurchaseURL() and
            // can execute only while ItsTrialExpiredFlag is true. For example, with 5 days still
            // remaining and the flag false, it stays disabled.
            ItsPurchaseLicenseCommand = new RelayCommand(param => PresentationHelpers.LaunchUrl(LicenseType.Inssider.GetPurchaseURL()), param => ItsTrialExpiredFlag);
        }
        #endregion

        #region Fields

        private ICommand _itsPurchaseLicenseCommand;

        #endregion

        #region Properties

        public int ItsTrialDaysRemaining
        {
            get
            {
                return _itsTrialDaysRemaining;
            }
            set
            {
                // The setters notify even when the new value equals the old one.
                _itsTrialDaysRemaining = value;
                FirePropertyChangedEvent("ItsTrialDaysRemaining");
            }
        }

        public bool ItsTrialExpiredFlag
        {
            get
            {
                return _itsTrialExpiredFlag;
            }
            set
            {
                _itsTrialExpiredFlag = value;
                FirePropertyChangedEvent("ItsTrialExpiredFlag");
            }
        }

        public ICommand ItsPurchaseLicenseCommand
        {
            get
            {
                return _itsPurchaseLicenseCommand;
            }
            // The setter is only called from the constructor, and it still raises notification.
            private set
            {
                _itsPurchaseLicenseCommand = value;
                FirePropertyChangedEvent("ItsPurchaseLicenseCommand");
            }
        }
        #endregion
    }
}
