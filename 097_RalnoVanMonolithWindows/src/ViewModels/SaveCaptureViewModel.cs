/*
 * Save-capture dialog view model exported by MEF that binds a file name, an error flag and an
 * error message, and offers save and discard commands that take the Window as their parameter.
 * Each bound setter raises PropertyChanged on every assignment. It also holds a settings accessor
 * and an event aggregator in private fields. A second name field, _currentFileName, sits beside
 * _fileName but is not exposed.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Capture.Pcap.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Events.Arguments;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using WPFLocalizeExtension.Engine;

namespace RalnoVan.Monolith.Windows.ViewModels
{
    [Export]
    public class SaveCaptureViewModel : NotificationObject
    {
        #region: Private member... :

        private string _fileName;
        /// <summary>
        /// Separate from _fileName, which is the one exposed through ItsFileName and announced to
        /// bindings.
        /// </summary>
        private string _currentFileName;
        private bool _showErrorFlag;
        private IAppSettingsAccessor _appSettingsAccessor;
        private IEventAggregator _eventAggregator;
        private string _errorMessage;
        private DelegateCommand<Window> _saveCommand;
        private DelegateCommand<Window> _discardCommand;

        #endregion: Private member... :

        #region :.. Public Properties ..:

        public string ItsFileName
        {
            get { return _fileName; }
            set
            {
                _fileName = value;
                RaisePropertyChanged(() => ItsFileName);
            }
        }

        /// <summary>
        /// Flag and message are independent properties, so showing an error means setting both, and
        /// neither setter updates the other.
        /// </summary>
        public bool ItsShowErrorFlag
        {
            get { return _showErrorFlag; }
            set
            {
                _showErrorFlag = value;
                RaisePropertyChanged(() => ItsShowErrorFlag);
            }
        }

        public string ItsErrorMessage
        {
            get { return _errorMessage; }
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ItsErrorMessage);
            }
        }

        /// <summary>
        /// Both commands take the dialog Window as parameter, so their bindings must pass it as
        /// CommandParameter.
        /// </summary>
        public DelegateCommand<Window> ItsSaveFileCommand { get; protected set; }

        public DelegateCommand<Window> ItsDiscardCommand { get; protected set; }

        #endregion
    }
}
