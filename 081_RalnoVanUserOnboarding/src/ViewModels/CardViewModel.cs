/*
 * Drives the tour's card deck. It keeps the card content view models in an observable collection
 * shown through a CollectionViewSource, and tracks the current index and a preformatted card count
 * string. It exposes next, previous, close and learn-more commands. It holds an event-aggregator
 * subscription token and implements IDisposable. It reports how the tour ended through
 * UOExitedEvent with a UOExitStatus. The logger and clock are MEF property imports, available only
 * after construction.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Office.ABTesting;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.UserOnboarding.Events;
using RalnoVan.UserOnboarding.Interfaces;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Data;
using System.Windows.Input;

namespace RalnoVan.UserOnboarding.ViewModels
{
    [Export]
    internal partial class CardViewModel : NotificationObject, IDisposable
    {
        #region imported members

        [Import]
        internal IUnilyticsLogger unilyticsLogger;

        [Import]
        internal ICurrentDateTimeProvider currentDateTimeProvider;

        #endregion

        #region Private Members

        protected DateTime displayStartTime;

        private readonly IEventAggregator _eventAggregator;
        private readonly ICardContentComposer _cardContentComposer;
        private ObservableCollection<BaseCardContentViewModel> _cardContents;
        private string _cardCount;
        private int _currentIndex;
        private SubscriptionToken _subscriptionToken;

        /// <summary>
        /// This field and UOExitedEvent are separate delegates of the same type. Handlers added to
        /// one are not invoked when the other is raised.
        /// </summary>
        private EventHandler<SingleEventArgs<UOExitStatus>> _UOExitEvent;

        private CollectionViewSource _cardContentsViewSource;
        private ICommand _nextCommand;
        private ICommand _previousCommand;
        private ICommand _closeCommand;
        private ICommand _learnMoreCommand;

        #endregion

        #region Events

        public event EventHandler<SingleEventArgs<UOExitStatus>> UOExitedEvent;

        #endregion

        #region Public Props

        /// <summary>
        /// These auto-properties raise no change notification, so bound views do not see a later
        /// reassignment.
        /// </summary>
        public CollectionViewSource ItsCardContentsViewSource  { get; private set; }
        public ICommand ItsNextCommand                         { get; private set; }
        public ICommand ItsPreviousCommand                     { get; private set; }
        public ICommand ItsCloseCommand                        { get; private set; }
        public ICommand ItsLearnMoreCommand                    { get; private set; }
        public string ItsCardCount { get; set; }
        #endregion
    }
}
