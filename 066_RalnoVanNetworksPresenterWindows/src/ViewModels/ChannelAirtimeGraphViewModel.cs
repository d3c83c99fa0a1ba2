/*
 * Tracks whether the network graph is showing the 6 GHz band and exposes that as a bindable flag.
 * The constructor stores the event aggregator and then subscribes, so each band-updated event sets
 * the flag from the band it carries.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Events;
using RalnoVan.WiFi.Core.Enums;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class ChannelAirtimeGraphViewModel : NotificationObject
    {
        // IEventAggregator field
        private readonly IEventAggregator _eventAggregator;

        // Property for ItsSixGhzViewFlag with change notification
        private bool _itsSixGhzViewFlag;
        public bool ItsSixGhzViewFlag
        {
            get { return _itsSixGhzViewFlag; }
            set
            {
                // The guard raises PropertyChanged only on a real change, so repeated events for
                // the same band stay silent.
                if (_itsSixGhzViewFlag != value)
                {
                    _itsSixGhzViewFlag = value;
                    RaisePropertyChanged(() => ItsSixGhzViewFlag);
                }
            }
        }

        // Constructor with dependency injection
        [ImportingConstructor]
        public ChannelAirtimeGraphViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            // The field already defaults to false, so this assignment raises no notification.
            ItsSixGhzViewFlag = false;
            SubscribeToBandUpdatedEvent();
        }

        // Method to subscribe to NetworkGraphBandUpdatedEvent
        private void SubscribeToBandUpdatedEvent()
        {
            _eventAggregator.GetEvent<NetworkGraphBandUpdatedEvent>().Subscribe((ChannelBand band) => HandleUpdatedBand(band), false, null);
        }

        // Event handler to change ItsSixGhzViewFlag based on ChannelBand
        private void HandleUpdatedBand(ChannelBand band)
        {
            // Band6Ghz gives true, and any other band gives false.
            ItsSixGhzViewFlag = band == ChannelBand.Band6Ghz;
        }
    }
}
