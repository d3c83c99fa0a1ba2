namespace RalnoVan.UserOnboarding
{
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using RalnoVan.Inssider.Interfaces;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.Infrastructure.Interfaces;
    using RalnoVan.Infrastructure.Windows.Bootup;
    using RalnoVan.UnilyticsLogger;
    using Microsoft.Practices.Prism.Modularity;
    using Microsoft.Practices.Prism.Regions;
    using RalnoVan.UserOnboarding.Services;
    using RalnoVan.UserOnboarding.ViewModels;
    using RalnoVan.UserOnboarding.Views;

    /// <summary>
    /// User Onboarding module that instantiates the required dependencies and events for the User Onboarding bootstrapper.
    /// </summary>
    [RalnoVanModule(typeof(UserOnboardingModuleDefinition), Guid = "5E0CEFAF-4BD7-4BD4-AA02-2615FC44B30B")]
    public partial class UserOnboardingModuleDefinition : IModule, IDisposable
    {
        /// <summary>
        /// Gets or sets reference to the region manager - also sets up the first region 
        /// </summary>
        [Import]
        private Lazy<IRegionManager> ItsRegionManager = null;

        /// <summary>
        /// Reference to the card view.
        /// </summary>
        [Import]
        private Lazy<CardView> ItsCardView = null;

        /// <summary>
        /// Reference to the user onboarding dialog window view.
        /// </summary>
        private UserOnboardingDialogWindow ItsUserOnboardingWindow = null;

        /// <summary>
        /// Reference to the user onboarding dialog window view model.
        /// </summary>
        [Import]
        private Lazy<UserOnboardingDialogWindowViewModel> ItsUserOnboardingWindowViewModel = null;

        /// <summary>
        /// Reference to the event aggregation SPI.
        /// </summary>
        [Import]
        private IEventAggregator _eventAggregator = null;

        /// <summary>
        /// gets the Inssider UserOnboardingEnabler that provides a way to turn on and off users features for user onboarding 
        /// </summary>
        [Import]
        private IUserOnboardingFeatureEnabler _userOnboardingFeatureEnabler = null;

        /// <summary>
        /// gets or sets object to read app settings from
        /// </summary>
        [Import]
        private IAppSettingsAccessor _appSettingsAccessor = null;

        /// <summary>
        /// The lazy-imported view model for the card
        /// </summary>
        [Import]
        private Lazy<CardViewModel> ItsCardViewModel = null;

        /// <summary>
        /// The lazy-loaded view model for the user onboarding menu.
        /// </summary>
        [Import]
        private Lazy<UserOnboardingMenuViewModel> ItsMenuViewModel = null;

        /// <summary>
        /// Stores the user onboarding overlay.
        /// </summary>
        private UserOnboardingWindowOverlay _overlay;
    }
}
