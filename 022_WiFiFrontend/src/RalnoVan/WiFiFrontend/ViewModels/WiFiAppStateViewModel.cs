/*
 * Holds part of an MEF-exported view model for the WiFi app state, deriving change notification
 * from its base class; this part keeps an event aggregator, a re-sweep counter, a subscription
 * token with summary text, and a current state.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFiFrontend.Enums;

namespace RalnoVan.WiFiFrontend.ViewModels
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [Export(typeof(WiFiAppStateViewModel))]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable", Justification = "Event aggregator controls reference counting")]
    public partial class WiFiAppStateViewModel : NotificationObject, IDisposable
    {
        private readonly IEventAggregator _eventAggregator;
        private int _reSweepCount = 0;
        /// <summary>
        /// Per the class-level justification, the event aggregator handles reference counting for
        /// this token.
        /// </summary>
        private SubscriptionToken _representationReadyForStartIonSweepsEventSubscriptionToken;
        private string _representationReadyForStartIonSweepsSummary;
        private WiFiAppStateType _currentState;

        /// <summary>
        /// A plain auto-property, so setting it raises no change notification by itself.
        /// </summary>
        public string ItsMesssage { get; set; }

        public WiFiAppStateType ItsState { get; set; }
    }
}
