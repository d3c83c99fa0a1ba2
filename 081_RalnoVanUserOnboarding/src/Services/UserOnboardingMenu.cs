namespace RalnoVan.UserOnboarding.Services
{
    using System.ComponentModel.Composition;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.Infrastructure.Windows.MenuManager;
    using System.Windows;
    using System.Media;
    using RalnoVan.Inssider.Interfaces;
    using RalnoVan.UnilyticsLogger;

    /// <summary>
    /// A class that wraps a <see cref="UserOnboardingMenuViewModel"/> and
    /// exports it to the main menu.
    /// </summary>
    [Export]
    public class UserOnboardingMenu
    {
        /// <summary>
        /// Gets or sets the reference to the user onboarding menu view
        /// model.
        /// </summary>
        private readonly UserOnboardingMenuViewModel _characterViewModel;

        /// <summary>
        /// Gets or sets the reference to the event aggregation SPI.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Gets or sets the reference to the menu item.
        /// </summary>
        protected MGMenuItem _menuItem;
    }
}
