/*
 * Exported to MEF, it backs saving a capture: a file name, an error message with a flag to show
 * it, save and discard commands that take a Window, and the settings, event aggregator and
 * recent-file provider it works with, plus the capture directory and a temporary file path.
 */
using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Interfaces;

namespace RalnoVan.Monolith.Windows.ViewModels {
    [Export]
    public class SaveCaptureViewModel : NotificationObject {
        private string _fileName;
        private string _errorMessage;
        private string _captureDirectory;
        private bool _showErrorFlag;
        private IAppSettingsAccessor _appSettingsAccessor;
        private IEventAggregator _eventAggregator;
        private readonly IRecentCaptureFileProvider _recentCaptureFileProvider;
        private string _tempFilePath;
        /// <summary>
        /// DelegateCommand&lt;Window&gt;, so each call gets a Window parameter; the protected
        /// setters notify the view when a command is replaced.
        /// </summary>
        private DelegateCommand<Window> _saveFileCommand;
        private DelegateCommand<Window> _discardCommand;

        public string ItsFileName { get { return _fileName; } set { _fileName = value; NotifyPropertyChanged(); } }
        public bool ItsShowErrorFlag { get { return _showErrorFlag; } set { _showErrorFlag = value; NotifyPropertyChanged(); } }
        public string ItsErrorMessage { get { return _errorMessage; } set { _errorMessage = value; NotifyPropertyChanged(); } }
        public DelegateCommand<Window> ItsSaveFileCommand { get { return _saveFileCommand; } protected set { _saveFileCommand = value; NotifyPropertyChanged(); } }
        public DelegateCommand<Window> ItsDiscardCommand { get { return _discardCommand; } protected set { _discardCommand = value; NotifyPropertyChanged(); } }
    }
}
