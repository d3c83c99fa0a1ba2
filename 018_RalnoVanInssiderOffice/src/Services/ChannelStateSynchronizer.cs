/*
 * Declares a class exported to MEF under its own type, holding an event aggregator, two
 * synchronizer dependencies, a subscription token and a channel-state flag.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Office.ABTesting;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Inssider.Office.Services
{
    [Export]
    public partial class ChannelStateSynchronizer : NotificationObject, IDisposable
    {
        private readonly IEventAggregator _eventAggregator;
        private bool _itsChannelStateEnabledFlag;
        private readonly ISelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        private readonly IGroupDetailsSynchronizer _groupDetailsSynchronizer;
        private SubscriptionToken token;

        /// <summary>
        /// Auto-property with its own backing store; reading or setting it never touches
        /// _itsChannelStateEnabledFlag.
        /// </summary>
        public bool ItsChannelStateEnabledFlag { get; set; }
    }
}
