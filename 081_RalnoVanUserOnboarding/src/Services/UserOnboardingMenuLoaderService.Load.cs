using System;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.UserOnboarding.Events;

namespace RalnoVan.UserOnboarding.Services
{
    public partial class UserOnboardingMenuLoaderService
    {
        /// <summary>
        /// Where the tour is on: App Tour under Help asks for the tour, and listeners learn that
        /// the menu command is there.
        /// </summary>
        public void Load()
        {
            if (!featureEnabler.ItsFeatureEnabledFlag)
            {
                return;
            }

            var appTourMenuItem = new MGMenuItem("App Tour", 22);
            appTourMenuItem.ItsCommand = new MGCommand(() => eventAggregator.GetEvent<OnboardingRequestedEvent>().Publish(1));
            menuService.AddMenuItem(appTourMenuItem, menuService.ItsMenuFactory.HelpMenuItem);
            eventAggregator.GetEvent<UserOnboardingMenuCommandInitializedEvent>().Publish(EventArgs.Empty);
        }
    }
}
