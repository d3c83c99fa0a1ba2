using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Interfaces;
using System.Windows.Input;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    [Export]
    public class AliasWindowViewModel : NotificationObject
    {
        /// <summary>
        /// The alias window runs this command with the raw text box contents on Enter or on the
        /// complete button, so an empty string can arrive here.
        /// </summary>
        public ICommand ItsFinishedAliasEditingCommand { get; set; }
        public string ItsCurrentAlias { get; set; }
        public IMacAddress ItsBssid { get; set; }

        private readonly IEventAggregator _eventAggregator;

        private string _newAlias;
        private IMacAddress _itsBssid;
        private string _itsCurrentAlias;
        private ICommand _itsFinishedAliasEditingCommand;
        private ICommand _itsEditCompletedCommandHandler;

        /// <summary>
        /// A plain setter with no change notification, so bindings won't see updates made from
        /// code.
        /// </summary>
        public string ItsNewAlias
        {
            get { return _newAlias; }
            set { _newAlias = value; }
        }
        public ICommand ItsEditCompletedCommandHandler
        {
            get { return _itsEditCompletedCommandHandler; }
            set { _itsEditCompletedCommandHandler = value; }
        }
    }
}
