/*
 * Holds the WiSpy active flag as a plain stored boolean, beside fields for an event aggregator and
 * a subscription token; the class is exported through MEF under its own type, and as an
 * IDisposable it should be disposed by its owner.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Office.Events;
using System;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;

namespace RalnoVan.Inssider.Office.Services
{
    [Export]
    public partial class ActiveWiSpyStateSynchronizer : NotificationObject, IDisposable
    {
        private readonly IEventAggregator _eventAggregator;
        private bool _itsWiSpyActiveFlag;
        private SubscriptionToken _itsSubscriptionToken;

        public bool ItsWiSpyActiveFlag
        {
            get
            {
                return _itsWiSpyActiveFlag;
            }
            set
            {
                _itsWiSpyActiveFlag = value;
            }
        }
    }
}
