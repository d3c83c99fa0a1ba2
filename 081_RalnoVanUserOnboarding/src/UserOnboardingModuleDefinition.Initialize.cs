using System.Windows;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.UserOnboarding.Views;

namespace RalnoVan.UserOnboarding
{
    public partial class UserOnboardingModuleDefinition
    {
        private SubscriptionToken _onboardingRequestedToken;

        /// <summary>
        /// The tour opens when it is asked for (the Help menu's Getting Started, the first run):
        /// a dialog window showing the card view, whose card content region joins the region manager and shows the
        /// first card.
        /// </summary>
        public void Initialize()
        {
            _onboardingRequestedToken = _eventAggregator.GetEvent<OnboardingRequestedEvent>().Subscribe(phase => ShowUserOnboarding(), ThreadOption.UIThread, true);
        }

        private void ShowUserOnboarding()
        {
            if (ItsUserOnboardingWindow == null)
            {
                ItsCardView.Value.DataContext = ItsCardViewModel.Value;
                ItsUserOnboardingWindow = new UserOnboardingDialogWindow { ViewModel = ItsUserOnboardingWindowViewModel.Value, Content = ItsCardView.Value };
                RegionManager.SetRegionManager(ItsUserOnboardingWindow, ItsRegionManager.Value);
                ItsCardViewModel.Value.ShowCard(0);
                ItsUserOnboardingWindow.Closed += (sender, args) => ItsUserOnboardingWindow = null;
            }

            ItsUserOnboardingWindow.Show();
            ItsUserOnboardingWindow.Activate();
        }

        public void Dispose()
        {
            _eventAggregator.GetEvent<OnboardingRequestedEvent>().Unsubscribe(_onboardingRequestedToken);
            ItsUserOnboardingWindow?.Close();
        }
    }
}
