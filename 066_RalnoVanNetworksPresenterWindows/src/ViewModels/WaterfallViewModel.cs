/*
 * Keeps a six-gigahertz view flag in step with the band chosen on the network graph, raising a
 * property-change notification when it flips. The view model is exported through MEF, subscribes
 * to the band-updated event once in its constructor, and sets the flag true only for the 6 GHz
 * band.
 */
using RalnoVan.Inssider.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Events;
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Core.Enums;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class WaterfallViewModel : NotificationObject
    {
        private readonly IEventAggregator _eventAggregator;

        private bool _isSixGhz;
        public bool ItsSixGhzViewFlag
        {
            get { return _isSixGhz; }
            set 
            {
                // Equal values return early, so a repeated band raises no notification.
                if (value == _isSixGhz)
                {
                    return;
                }

                _isSixGhz = value;
                RaisePropertyChanged(() => ItsSixGhzViewFlag);
            }
        }

        [ImportingConstructor]
        public WaterfallViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;

            ItsSixGhzViewFlag = false;
            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<NetworkGraphBandUpdatedEvent>()
                .Subscribe(ProcessChannelChange, false, null);
        }

        private void ProcessChannelChange(ChannelBand chosenBand)
        {
            // Any band other than BAND6 clears the flag.
            ItsSixGhzViewFlag = chosenBand == ChannelBand.BAND6;
        }
    }
}
