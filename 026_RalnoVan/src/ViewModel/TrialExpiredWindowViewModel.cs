using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.ViewModel
{
    /// <summary>
    /// What the trial window shows: the days left, or that the trial has ended.
    /// </summary>
    public class TrialExpiredWindowViewModel : NotificationObject
    {
        private int _itsTrialDaysRemaining;
        private bool _itsTrialExpiredFlag;

        public int ItsTrialDaysRemaining
        {
            get { return _itsTrialDaysRemaining; }
            set
            {
                _itsTrialDaysRemaining = value;
                RaisePropertyChanged(nameof(ItsTrialDaysRemaining));
            }
        }

        public bool ItsTrialExpiredFlag
        {
            get { return _itsTrialExpiredFlag; }
            set
            {
                _itsTrialExpiredFlag = value;
                RaisePropertyChanged(nameof(ItsTrialExpiredFlag));
            }
        }
    }
}
