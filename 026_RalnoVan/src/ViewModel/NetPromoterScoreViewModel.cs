/*
 * Drives a net promoter score prompt: it counts application sessions in a persisted setting,
 * decides when the prompt should appear, and sends the chosen score, optional feedback and close
 * or defer actions to the Unilytics logger. UpdateSessionCount and the collection-status event
 * both go through ShowNetPromoterScoreViewIfNecessary. That check requires a session count of
 * exactly 5 or 10, no earlier feedback, and an opt-in flag. Sending a score reveals the feedback
 * text box. Sending feedback, closing or deferring clears that text and hides the box, and only
 * sending feedback sets the persisted flag that stops further prompts.
 */
using MagpieExceptions;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.UnilyticsLogger.Events;
using RalnoVan.UnilyticsLogger.Interfaces;
using Chanalyzer.Infrastructure;
using RalnoVan.UnilyticsLogger.Services;
using Microsoft.Practices.Prism.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Input;

namespace RalnoVan.ViewModel
{
    [Export]
    public class NetPromoterScoreViewModel : NotificationObject
    {
        internal IUnilyticsLogger unilyticsLogger;
        internal IAppSettingsAccessor appSettingsAccessor;
        internal OptInStateSynchronizer optInStateSynchronizer;
        internal IEventAggregator eventAggregator;

        bool showFeedbackTextFlag;
        public bool ItsShowFeedbackTextFlag
        {
            get
            {
                return this.showFeedbackTextFlag;
            }
            set
            {
                this.showFeedbackTextFlag = value;
                RaisePropertyChanged(() => ItsShowFeedbackTextFlag);
            }
        }

        string feedbackText;
        public string ItsFeedbackText
        {
            get
            {
                return this.feedbackText;
            }
            set
            {
                this.feedbackText = value;
                // The null check covers assignments made before InitializeCommands creates the
                // command; raising CanExecuteChanged lets the send button follow CanSendFeedback
                // as the text changes.
                if (ItsSendFeedbackCommand != null)
                    ItsSendFeedbackCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => ItsFeedbackText);
            }
        }

        private const int NumberOfSessionsBeforeShowingNPS = 5;
        private const int UserSpecifiedSessionBeforeShowingNPS = 10;
        /// <summary>
        /// Loaded from the sessionID setting by UpdateSessionCount; it stays 0 until that method
        /// runs, so collection-status events before then never match 5 or 10.
        /// </summary>
        private int ItsNumberOfSessionsSinceLastNPS;
        /// <summary>
        /// In-memory counters that start at 0 and are not persisted, so the first close in a run
        /// logs count 1.
        /// </summary>
        private int ItsNumberOfCloseWithControlAnalytics;
        private int ItsNumberOfIDontKnowYetWithControlAnalytics;

        public DelegateCommand ItsSendFeedbackCommand { get; set; }
        public ICommand ItsCloseCommand { get; set; }
        public ICommand ItsSendNetPromoterScoreCommand { get; set; }
        public ICommand ItsShowNetPromoterScoreViewCommand { get; set; }
        public ICommand ItsIDontKnowYetCommand { get; set; }

        [ImportingConstructor]
        public NetPromoterScoreViewModel(IUnilyticsLogger unilyticsLogger, IAppSettingsAccessor appSettingsAccessor, OptInStateSynchronizer optInStateSynchronizer, IEventAggregator eventAggregator)
        {
            this.unilyticsLogger = unilyticsLogger;
            this.appSettingsAccessor = appSettingsAccessor;
            this.optInStateSynchronizer = optInStateSynchronizer;
            this.eventAggregator = eventAggregator;
            InitializeCommands();
            InitializeSubscription();
        }

        private void InitializeCommands()
        {
            ItsSendNetPromoterScoreCommand = new DelegateCommand<string>(SendNetPromoterScore);
            ItsCloseCommand = new DelegateCommand(SendClosingAnalytics);
            ItsIDontKnowYetCommand = new DelegateCommand(SendIDontKnowYetAnalytics);
            ItsSendFeedbackCommand = new DelegateCommand(SendFeedback, CanSendFeedback);
        }

        /// <summary>
        /// A non-integer string returns early without showing the feedback box or logging anything;
        /// for example "9" logs score 9 and shows the box.
        /// </summary>
        private void SendNetPromoterScore(string scoreString)
        {
            int score;
            if (!(int.TryParse(scoreString, out score)))
            {
                return;
            }
            ItsShowFeedbackTextFlag = true;
            var npsDict = new Dictionary<string, string>()
            {
                { "score", score.ToString() }
            };
            unilyticsLogger.LogAsync("feature_nps_score", npsDict, null);
        }

        public void SendFeedback()
        {
            var feedbackDict = new Dictionary<string, string>()
            {
                { "feedback", ItsFeedbackText }
            };
            Task logNPSTask = unilyticsLogger.LogAsync("feature_nps_feedback", feedbackDict, null);
            // Clearing the text also refreshes the send command, which then reports it cannot
            // execute because the text is empty.
            ClearAndCloseNPSFeedbackWindow();
            // Once this setting is true, ShowNetPromoterScoreViewIfNecessary no longer shows the
            // prompt in later sessions.
            this.appSettingsAccessor.WriteDefaultSetting<bool>("feedbackHasBeenSent", true);
        }

        private void ClearAndCloseNPSFeedbackWindow()
        {
            ItsShowFeedbackTextFlag = false;
            ItsFeedbackText = string.Empty;
        }

        public void SendClosingAnalytics()
        {
            bool feedbackFlag = ItsFeedbackText != string.Empty;
            if (feedbackFlag)
            {
                unilyticsLogger.LogAsync("feature_nps_nonempty_close", null, null);
            }
            // The pre-increment bumps the counter before logging, so successive closes log 1, 2,
            // 3.
            unilyticsLogger.LogAsync("feature_nps_close_counts", new Dictionary<string, string>{
                {"count", (++ItsNumberOfCloseWithControlAnalytics).ToString() }
            }, null);
            ClearAndCloseNPSFeedbackWindow();
        }

        public void SendIDontKnowYetAnalytics()
        {
            bool feedbackFlag = ItsFeedbackText != string.Empty;
            if (feedbackFlag)
            {
                unilyticsLogger.LogAsync("feature_nps_nonempty_dontknowyet", null, null);
            }
            unilyticsLogger.LogAsync("feature_nps_dontknowyet_counts", new Dictionary<string, string>{
                {"count", (++ItsNumberOfIDontKnowYetWithControlAnalytics).ToString() }
            }, null);
            ClearAndCloseNPSFeedbackWindow();
        }


        private void InitializeSubscription()
        {
            eventAggregator.GetEvent<UnilyticsLoggerCollectionStatusChangeEvent>().Subscribe(NetPromoterScoreViewModel_UnilyticsLoggerCollectionStatusChangeEvent);
        }

        /// <summary>
        /// The boolean is ignored; any status change re-runs the show check with the current
        /// session count.
        /// </summary>
        private void NetPromoterScoreViewModel_UnilyticsLoggerCollectionStatusChangeEvent(bool b)
        {
            ShowNetPromoterScoreViewIfNecessary();
        }

        private void ShowNetPromoterScoreViewIfNecessary()
        {
            // Only exact matches count: a stored 4 becomes 5 in UpdateSessionCount and the prompt
            // can show, a stored 9 becomes 10 and it can show again, while 6 to 9 and 11 onward
            // never show it.
            if ((ItsNumberOfSessionsSinceLastNPS == NumberOfSessionsBeforeShowingNPS || ItsNumberOfSessionsSinceLastNPS == UserSpecifiedSessionBeforeShowingNPS) && !this.appSettingsAccessor.ReadDefaultSetting<bool>("feedbackHasBeenSent") && this.optInStateSynchronizer.ItsOptInFlag)
            {
                // ItsShowNetPromoterScoreViewCommand is not created in InitializeCommands, so this
                // runs whatever command has been assigned to the public property.
                ItsShowNetPromoterScoreViewCommand.Execute(null);
            }
        }

        public void UpdateSessionCount()
        {
            // Read, increment, check, then write back: the check sees the new count, and the
            // stored value grows by one per call.
            ItsNumberOfSessionsSinceLastNPS = this.appSettingsAccessor.ReadDefaultSetting<int>("sessionID");
            ItsNumberOfSessionsSinceLastNPS++;
            ShowNetPromoterScoreViewIfNecessary();
            this.appSettingsAccessor.WriteDefaultSetting<int>("sessionID", ItsNumberOfSessionsSinceLastNPS);
        }

        public bool CanSendFeedback()
        {
            // Null, empty or whitespace-only text keeps the send command disabled.
            return !string.IsNullOrWhiteSpace(ItsFeedbackText);
        }
    }
}
