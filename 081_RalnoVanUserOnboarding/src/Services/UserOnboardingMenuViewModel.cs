/*
 * Holds what the onboarding menu entry binds to: a click command and a logger injected by MEF. The
 * plain Export makes it importable under its own type only.
 */
using RalnoVan.Inssider;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Office.ABTesting;
using RalnoVan.Infrastructure.Events;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.UserOnboarding.Events;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace RalnoVan.UserOnboarding.Services
{
    [Export]
    public class UserOnboardingMenuViewModel
    {
        #region completely read only members

        private readonly IEventAggregator _eventAggregator;

        #endregion

        #region external imports

        /// <summary>
        /// Set by MEF after construction, so it is null while the constructor runs.
        /// </summary>
        [Import]
        internal IUnilyticsLogger unilyticsLogger;

        #endregion

        #region Command Properties

        private int _menuClickCount;

        private ICommand _userOnboardingMenuClickedCommand;

        /// <summary>
        /// An auto-property with its own storage; assigning it does not change
        /// _userOnboardingMenuClickedCommand.
        /// </summary>
        public ICommand ItsUserOnboardingMenuClickedCommand { get; set; }

        #endregion        
    }
}
