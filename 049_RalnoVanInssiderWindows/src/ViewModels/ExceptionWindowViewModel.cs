/*
 * Backs the exception-reporting window by keeping the exception and an email address the user
 * enters. ItsSendCommand sends both through a remote exception logger, which defaults to a new
 * RaygunExceptionLogger when none is passed.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Inssider.Windows.Services;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    public class ExceptionWindowViewModel
    {
        private readonly IRemoteExceptionLogger _exceptionLogger;
        private readonly Exception _exception;
        private ICommand _itsSendCommand;
        private string _itsEmailAddress;

        internal const string LogCategory = "LTE";

        public ICommand ItsSendCommand
        {
            get { return _itsSendCommand; }
            set { _itsSendCommand = value; }
        }

        public string ItsEmailAddress
        {
            get { return _itsEmailAddress; }
            set { _itsEmailAddress = value; }
        }

        public ExceptionWindowViewModel(Exception exp, IRemoteExceptionLogger logger = null)
        {
            _exceptionLogger = logger ?? new RaygunExceptionLogger();
            _exception = exp;

            InitializeCommands();
        }

        private void InitializeCommands()
        {
            ItsSendCommand = new DelegateCommand(OnSend);
        }

        private void OnSend()
        {
            var invalidEnumArgs = _exception as InvalidEnumArgumentException;
            // Log data is requested only for an InvalidEnumArgumentException whose message
            // contains the fixed marker text; any other exception sends null categories.
            var includeLogData = invalidEnumArgs != null && invalidEnumArgs.Message.Contains("Æ ☂ ה ᴪ");

            // ItsEmailAddress is read at send time, so it is null if it was never set.
            _exceptionLogger.Log(_exception, ItsEmailAddress, includeLogData ? new[] { "LTE" } : null);
        }
    }
}
