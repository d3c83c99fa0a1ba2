/*
 * Shows toast notifications that arrive through the event aggregator and clears them on a dismiss
 * command. The constructor subscribes OnNotification to ToastEvent and builds the dismiss command,
 * so the view model listens from creation on. Each notification replaces the message, and replaces
 * the hyperlink and its text only when both are given. Dismissing clears the message and restores
 * the default hyperlink, but leaves the hyperlink text and ItsShowHyperlink as they were.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Events;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    [Export]
    public class ToastViewModel : NotificationObject
    {
        /// <summary>
        /// Default link target, used at start and restored on every dismiss.
        /// </summary>
        private const string _ralnoVanWebsite = "www.vendor.example";
        private readonly IEventAggregator _eventAggregator;
        private string _itsMessage;
        private string _itsHyperlink = _ralnoVanWebsite;
        private bool _itsShowHyperlink;
        private string _itsHyperlinkMessage;
        private DelegateCommand _itsDismissToastCommand;

        public DelegateCommand ItsDismissToastCommand
        {
            get { return _itsDismissToastCommand; }
            private set { _itsDismissToastCommand = value; }
        }

        public string ItsMessage
        {
            get
            {
                return _itsMessage;
            }
            set
            {
                // Setting the same message again raises no change event, so repeating a
                // notification's text does not notify the view.
                if (_itsMessage == value)
                    return;

                _itsMessage = value;
                RaisePropertyChanged(() => ItsMessage);
            }
        }

        public string ItsHyperlink
        {
            get
            {
                return _itsHyperlink;
            }
            set
            {
                if (_itsHyperlink == value)
                    return;

                // A null link is ignored and the current link kept, so ItsHyperlink never becomes
                // null through this setter.
                if (value != null)
                {
                    _itsHyperlink = value;
                    RaisePropertyChanged(() => ItsHyperlink);
                }
            }
        }

        public bool ItsShowHyperlink
        {
            get { return _itsShowHyperlink; }
            set
            {
                _itsShowHyperlink = value;
                RaisePropertyChanged(() => ItsShowHyperlink);
            }
        }

        public string ItsHyperlinkMessage
        {
            get { return _itsHyperlinkMessage; }
            set
            {
                _itsHyperlinkMessage = value;
                RaisePropertyChanged(() => ItsHyperlinkMessage);
            }
        }

        [ImportingConstructor]
        public ToastViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            Initialize();
        }

        private void Initialize()
        {
            _eventAggregator.GetEvent<ToastEvent>().Subscribe(OnNotification);
            ItsDismissToastCommand = new DelegateCommand(DismissToast);
        }

        private void OnNotification(NotificationEventArgs args)
        {
            ItsMessage = args.ItsMessage;

            // Both values must be non-empty. Otherwise the link and text from an earlier
            // notification stay in place next to the new message.
            if (!string.IsNullOrEmpty(args.ItsHyperlinkMessage) && !string.IsNullOrEmpty(args.ItsHyperlink))
            {
                ItsHyperlink = args.ItsHyperlink;
                ItsHyperlinkMessage = args.ItsHyperlinkMessage;
            }
        }

        private void DismissToast()
        {
            // Null clears the message; ItsHyperlinkMessage is not reset here.
            ItsMessage = null;
            ItsHyperlink = _ralnoVanWebsite;
        }
    }
}
