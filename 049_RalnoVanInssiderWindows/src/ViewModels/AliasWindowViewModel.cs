using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Events;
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
        /// The window's finished alias becomes the radio's alias (a blank one removes it) for every listener: the
        /// alias provider that names the access points and the service that keeps the alias file.
        /// </summary>
        [ImportingConstructor]
        public AliasWindowViewModel(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            ItsFinishedAliasEditingCommand = new DelegateCommand<string>(alias =>
            {
                ItsNewAlias = alias;
                _eventAggregator.GetEvent<AliasModifiedEvent>().Publish(new AliasModifiedEventArgs(ItsBssid.ItsUlongRadioValue, alias));
            });
        }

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
