/*
 * Registers the onboarding module with the menu system through MEF. It is exported both as
 * IMenuLoaderService and under its own type. MEF fills its four imported fields only after
 * construction.
 */
using RalnoVan.Inssider;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.UserOnboarding.Events;
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.UserOnboarding.Services
{
    [Export(typeof(IMenuLoaderService))]
    [Export(typeof(UserOnboardingMenuLoaderService))]
    public partial class UserOnboardingMenuLoaderService : IMenuLoaderService
    {
        #region External Imports

        [Import]
        internal IMenuService menuService;

        /// <summary>
        /// Lazy delays building the menu until Value is first read, so composing this loader does
        /// not create it.
        /// </summary>
        [Import]
        internal Lazy<UserOnboardingMenu> onboardingMenu;

        [Import]
        internal IUserOnboardingFeatureEnabler featureEnabler;

        [Import]
        internal IEventAggregator eventAggregator;

        #endregion

        #region IMenuLoaderService Impl

        /// <summary>
        /// A get-only auto-property can only be assigned in a constructor; otherwise it reads 0.
        /// </summary>
        public int ItsTopLevelPreferredPosition { get; }

        #endregion
    }
}
