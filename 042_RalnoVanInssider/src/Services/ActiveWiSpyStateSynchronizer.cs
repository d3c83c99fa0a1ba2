/*
 * Keeps an event aggregator, a subscription token and a disposed flag for a MEF-exported,
 * change-notifying, disposable object that also exposes a public settable flag.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Events;

namespace RalnoVan.Inssider.Services
{
    [Export]
    public partial class ActiveWiSpyStateSynchronizer : NotificationObject, IDisposable
    {
        private readonly IEventAggregator _eventAggregator;
        private bool _disposed;
        private SubscriptionToken _wiSpyStateChangedEventSubscriptionToken;

        public bool ItsWiSpyActiveFlag { get; set; }
    }
}
