/*
 * Backs the anonymous-usage-data prompt with a visibility flag for the view and a command that
 * carries the user's yes/no answer. An incoming ShowAnonymousUsageDataWindowEvent sets the flag.
 * Running the command clears the flag and republishes the answer as
 * AnonymousUsageDataWindowResponseEvent, so this class relays between the event aggregator and the
 * panel. All setup runs from the constructor.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    [Export]
    public class AnonymousUsageDataViewModel : NotificationObject
    {
        private bool _itsResponse;

        public bool ItsResponse
        {
            get
            {
                return _itsResponse;
            }
            set
            {
                // Equal values return early, so assigning the current value raises no
                // PropertyChanged notification.
                if (value == _itsResponse) return;
                _itsResponse = value;
                
                RaisePropertyChanged(() => ItsResponse);
            }
        }

        private bool _itsShowAnonymousUsageDataWindowFlag;
        private readonly IEventAggregator _eventAggregator;
        private DelegateCommand<bool> _itsAnonymousUsageDataWindowResponseCommand;

        public DelegateCommand<bool> ItsAnonymousUsageDataWindowResponseCommand
        {
            get { return _itsAnonymousUsageDataWindowResponseCommand; }
            protected set { _itsAnonymousUsageDataWindowResponseCommand = value; }
        }

        public bool ItsShowAnonymousUsageDataWindowFlag
        {
            get
            {
                return _itsShowAnonymousUsageDataWindowFlag;
            }

            set
            {
                if (value == _itsShowAnonymousUsageDataWindowFlag)
                    return;
                _itsShowAnonymousUsageDataWindowFlag = value;

                RaisePropertyChanged(() => ItsShowAnonymousUsageDataWindowFlag);
            }
        }

        /// <summary>
        /// MEF supplies the aggregator here; it must be stored before InitializeViewModelItems
        /// runs, because the subscription step dereferences it.
        /// </summary>
        [ImportingConstructor]
        public AnonymousUsageDataViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            InitializeViewModelItems();
        }

        private void InitializeViewModelItems()
        {
            // Both flags start false, so the window stays hidden until a show event arrives.
            ItsResponse = false;
            ItsShowAnonymousUsageDataWindowFlag = false;
            ItsAnonymousUsageDataWindowResponseCommand = new DelegateCommand<bool>(ReceiveResponseFromPanel);
            SubscribeToShowAnonymousUsageDataFlagEvent();
        }

        private void SubscribeToShowAnonymousUsageDataFlagEvent()
        {
            // The method group resolves to the bool overload below, since the event delivers a
            // bool.
            _eventAggregator.GetEvent<ShowAnonymousUsageDataWindowEvent>().Subscribe(SubscribeToShowAnonymousUsageDataFlagEvent, false);
        }

        private void ReceiveResponseFromPanel(bool response)
        {
            // The flag is cleared before publishing, so the panel hides whatever any subscriber
            // does with the answer.
            ItsShowAnonymousUsageDataWindowFlag = false;
            _eventAggregator.GetEvent<AnonymousUsageDataWindowResponseEvent>().Publish(response);
        }

        private void SubscribeToShowAnonymousUsageDataFlagEvent(bool show)
        {
            // A true payload shows the window and false hides it.
            ItsShowAnonymousUsageDataWindowFlag = show;
        } 
    }
}
