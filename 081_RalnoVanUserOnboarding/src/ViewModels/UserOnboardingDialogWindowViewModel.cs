/*
 * View model of the tour's opening dialog. It offers exit, continue and later commands, and keeps
 * a start time that marks when the dialog's duration began. It reports how the tour ended through
 * UOExitedEvent with a UOExitStatus.
 */
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace RalnoVan.UserOnboarding.ViewModels
{
    [Export]
    public class UserOnboardingDialogWindowViewModel : NotificationObject
    {
        #region initial imported items
        /// <summary>
        /// Readonly, so the logger and the settings accessor can only arrive through a constructor.
        /// </summary>
        private readonly IUnilyticsLogger _unilyticsLogger;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        #endregion

        /// <summary>
        /// Protected and not readonly, so a derived class can replace the clock.
        /// </summary>
        protected ICurrentDateTimeProvider _currentTimeProvider;

        #region Events and privates
        protected DateTime _durationStartTime;

        /// <summary>
        /// A separate delegate from UOExitedEvent; raising one does not call the other's handlers.
        /// </summary>
        private EventHandler<SingleEventArgs<UOExitStatus>> _UOExitedEvent;
        #endregion

        public event EventHandler<SingleEventArgs<UOExitStatus>> UOExitedEvent;

        #region CommandProp
        private ICommand _appTourExitCommand;
        private ICommand _continueCommand;
        private ICommand _laterCommand;
        #endregion

        #region Command Properties

        public ICommand ItsExitCommand { get; set; }

        public ICommand ItsContinueCommand { get; set; }

        public ICommand ItsLaterCommand { get; set; }
        #endregion
    }
}
