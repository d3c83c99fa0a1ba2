/*
 * Asks the rest of the application to show the onboarding dialog and records in analytics what
 * triggered it. ShowOnboardingDialog publishes the request through the shared event aggregator. It
 * then logs a user_onboarding event whose onboarding_trigger value is the caller's string, passed
 * through unchanged.
 */
using System.ComponentModel.Composition;
using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Events;
using U = RalnoVan.UnilyticsLogger;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export]
    public class OnboardingViewer
    {
        private const string UserOnboardingAnalyticsEvent = "user_onboarding";
        private const string OnboardingTriggerAnalyticsKey = "onboarding_trigger";

        private readonly IEventAggregator _eventAggregator;
        private readonly U::Interfaces.IUnilyticsLogger _unilyticsLogger;

        [ImportingConstructor]
        public OnboardingViewer(IEventAggregator eventAggregator, U::Interfaces.IUnilyticsLogger unilyticsLogger)
        {
            _eventAggregator = eventAggregator;
            _unilyticsLogger = unilyticsLogger;
        }

        /// <summary>
        /// The caller's string becomes the analytics value as is, and the logger comes from the
        /// constructor import, so no null check guards it here.
        /// </summary>
        public void ShowOnboardingDialog(string onboardingInvokerType)
        {
            OnboardingRequestedEvent onboardingRequestedEvent = _eventAggregator.GetEvent<OnboardingRequestedEvent>();
            Publisher.PublishEvent(onboardingRequestedEvent, 1);

            _unilyticsLogger.LogEvent(
                UserOnboardingAnalyticsEvent,
                new Dictionary<string, string>
                {
                    { OnboardingTriggerAnalyticsKey, onboardingInvokerType }
                }
            );
        }
    }
}
