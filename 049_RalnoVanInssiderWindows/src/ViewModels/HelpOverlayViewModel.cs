/*
 * Exposes a command that hides the help overlay by publishing false on ShowHelpRequestedEvent
 * through the shared event aggregator.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Infrastructure.Events;
using Microsoft.Practices.Prism.ViewModel;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    [Export]
    public class HelpOverlayViewModel : NotificationObject
    {
        private readonly IEventAggregator _eventAggregator;
        private DelegateCommand _itsHideHelpCommand;

        public DelegateCommand ItsHideHelpCommand
        {
            get => _itsHideHelpCommand;
            private set => _itsHideHelpCommand = value;
        }

        [ImportingConstructor]
        public HelpOverlayViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            ItsHideHelpCommand = new DelegateCommand(OnItsHideHelpCommand);
        }

        private void OnItsHideHelpCommand()
        {
            // This class never publishes true, so it can only request hiding; subscribers decide
            // what the flag does.
            _eventAggregator.GetEvent<ShowHelpRequestedEvent>().Publish(false);
        }
    }
}
