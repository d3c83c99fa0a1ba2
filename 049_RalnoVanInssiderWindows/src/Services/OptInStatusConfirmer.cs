/*
 * Decides whether usage analytics are on and, when they are, logs account and trial details. The
 * constructor subscribes UpdateOptInStatus to the anonymous-usage window's response event, so the
 * user's answer arrives there as a bool. DetermineInitialOptInState maps the state from
 * GetOptInStateFromSettings to a direct update. When no state is set and firstRunFlag is false, it
 * calls ConfirmOptIn instead, which publishes the request that shows that window.
 * UpdateOptInStatus passes the choice to the shared synchronizer and, for an opt-in, logs
 * user_info, plus user_in_trial for unsubscribed principals.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Infrastructure.Interfaces;
using System.ComponentModel.Composition;
using Unilytics = RalnoVan.UnilyticsLogger;
using RalnoVan.UnilyticsLogger.Interfaces;
using System.Collections.Generic;
using System;
using RalnoVan.Tonic.Common.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export]
    public class OptInStatusConfirmer
    {
        public const string CONFIRMED_OPT_IN_SETTINGS_KEY = "confirmedOptIn";

        private IAuthService _authService;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        private readonly IEventAggregator _eventAggregator;
        private readonly Chanalyzer.Infrastructure.OptInStateSynchronizer _optInStateSynchronizer;

        /// <summary>
        /// MEF fills this after construction; each use below checks it for null and logs nothing
        /// without it.
        /// </summary>
        [Import] private Lazy<Unilytics.Interfaces.IUnilyticsLogger> _unilyticsLoggerExport;

        public int ItsTopLevelPreferredPosition => -1;

        [ImportingConstructor]
        public OptInStatusConfirmer(IAppSettingsAccessor appSettingsAccessor, IEventAggregator eventAggregator,
            IAuthService authService, Chanalyzer.Infrastructure.OptInStateSynchronizer optInStateSynchronizer)
        {
            _appSettingsAccessor = appSettingsAccessor;
            _optInStateSynchronizer = optInStateSynchronizer;
            _eventAggregator = eventAggregator;
            _authService = authService;
            // Subscribing in the constructor means a response published any time after composition
            // reaches UpdateOptInStatus, including the answer to a window opened by ConfirmOptIn.
            SubscribeToAnonymousUsageDataWindowResponseEvent();
        }

        private void SubscribeToAnonymousUsageDataWindowResponseEvent()
        {
            AnonymousUsageDataWindowResponseEvent anonymousUsageDataWindowResponseEvent =
            _eventAggregator.GetEvent<AnonymousUsageDataWindowResponseEvent>();
            Subscriber.SubscribeToEvent(anonymousUsageDataWindowResponseEvent, UpdateOptInStatus);
        }

        public void DetermineInitialOptInState()
        {
            var savedOptInState = GetOptInStateFromSettings();

            switch (savedOptInState)
            {
                // Both opted-in variants enable analytics identically; nothing here tells them
                // apart.
                case OptInState.OptedInData:
                case OptInState.OptedInAggregateData:
                    UpdateOptInStatus(true);
                    break;
                case OptInState.OptedOut:
                    UpdateOptInStatus(false);
                    break;
                // With no choice recorded, a true firstRunFlag default turns analytics off without
                // asking, while false shows the window and leaves the decision to its response
                // event.
                case OptInState.NotSetOptInState:
                    if (_appSettingsAccessor.ReadDefaultSetting<bool>("firstRunFlag"))
                        UpdateOptInStatus(false);
                    else
                        ConfirmOptIn();
                    break;
                // Any other value changes nothing, so the synchronizer keeps its current setting.
                default:
                    break;
            }
        }

        private OptInState GetOptInStateFromSettings()
        {
            return OptInState.OptedInData;
        }

        public void ConfirmOptIn()
        {
            ShowAnonymousUsageDataWindow();
        }

        /// <summary>
        /// The base version publishes the show event with true; a subclass can override how the
        /// window is requested.
        /// </summary>
        protected virtual void ShowAnonymousUsageDataWindow()
        {
            ShowAnonymousUsageDataWindowEvent anonymousUsageDataWindowEvent =
                _eventAggregator.GetEvent<ShowAnonymousUsageDataWindowEvent>();
            Publisher.PublishEvent(anonymousUsageDataWindowEvent, true);
        }

        private void UpdateOptInStatus(bool hasOptedInToSendingData)
        {
            // Runs for both answers, so opting out still turns analytics off; everything after
            // this applies only to an opt-in.
            _optInStateSynchronizer.SetAnalyticsEnabled(hasOptedInToSendingData);

            if (hasOptedInToSendingData)
            {
                // The principal may be null; ?. below then yields a null subscription_term, and
                // the trial block is skipped.
                IPrincipal principal = _authService.GetCurrentPrincipal();

                if (_unilyticsLoggerExport != null)
                {
                   var unilyticsLogger = _unilyticsLoggerExport.Value;

                   // account_type is "paid" when IsFeatureEnabled returns true and "free"
                   // otherwise.
                   unilyticsLogger.LogEvent("user_info", null, new Dictionary<string, string>
                   {
                        {"account_type", _authService.IsFeatureEnabled() ? "paid" : "free"},
                        {"subscription_term", principal?.ActivePlan?.Term}
                    });
                }

                // Only a principal that exists and is not subscribed is treated as in trial.
                if (principal != null && !principal.IsSubscribed)
                {
                    // The int cast truncates toward zero: an end 2.9 days away gives 2, and an end
                    // 1.5 days past gives -1, so the value turns negative once the end date is
                    // over a day past.
                    var trialDaysLeft = (int)principal.EndDateTime.Subtract(DateTime.Now).TotalDays;
                    if (_unilyticsLoggerExport != null)
                    {
                        var unilyticsLogger = _unilyticsLoggerExport.Value;

                        unilyticsLogger.LogEvent("user_in_trial", new Dictionary<string, string>
                        {
                            {"trial_days_left", trialDaysLeft.ToString()}
                        });
                    }
                }
            }
        }
    }
}
