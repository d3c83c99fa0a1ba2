/*
 * Reports an unhandled exception. A modal window asks the user whether to send it, the exception
 * goes to a remote logger with the user's notes if they agree, and an application shutdown request
 * is published afterwards either way. An oversized exception is first rebuilt as a shorter
 * ArgumentException whose message holds the original trace, type name and message between marker
 * lines. CanSendException must run before Send, because it fills the notes field that Send reads.
 */
using System;
using System.ComponentModel;
using System.Text;
using RalnoVan.ExceptionHandling;
using RalnoVan.ExceptionHandling.ViewModels;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Services
{
    public class WinssiderExceptionHandler
    {
        const string EXCEPTION_CLASS_NAME_START = "EXCEPTION_CLASS_NAME_START";
        const string EXCEPTION_CLASS_NAME_END = "EXCEPTION_CLASS_NAME_END";
        const string STACKTRACE_START = "STACKTRACE_START";
        const string STACKTRACE_END = "STACKTRACE_END";
        internal const string LteTag = "LTE";
        /// <summary>
        /// Built once in the constructor; a metadata value that is not a string gives it a null
        /// key.
        /// </summary>
        internal RemoteExceptionLogger Logger;
        private string _userIssueNotes;
        private readonly EventAggregator _ea;
        public WinssiderExceptionHandler(EventAggregator ea)
        {
            _ea = ea;
            string key;
            key = AppSettingsReader.GetMetadata(AppSettingsProvider.GetEntryAssembly(), "_raygunKey") as string;

            Logger = new RemoteExceptionLogger(key);

        }
        public void HandleException(Exception ex)
        {
            var invalidEnumException = ex as InvalidEnumArgumentException;
            // Only this exception type with the marker string in its message gets the LteTag;
            // every other exception is sent untagged.
            bool isLte = invalidEnumException != null && invalidEnumException.Message.Contains("Æ ☂ ה ᴪ");
            // A null StackTrace, as for an exception that was never thrown, counts as empty. Above
            // 120000 characters, the report is replaced by an ArgumentException holding the trace,
            // type name and message, cut to 120000 characters.
            if (ex.Message.Length + (ex.StackTrace ?? string.Empty).Length > 120000)
            {
                // From here ex is the new, never-thrown ArgumentException, so the log line below
                // names that type rather than the original one.
                ex = new ArgumentException(ExceptionMessage(ex));
                ErrorLogger.Log("Exception message was too big to send, partially sent to Raygun : {0}",
                    ex.GetType().ToString());
            }
            if (CanSendException())
            {
                Logger.Send(ex, _userIssueNotes,
                    isLte ? new[] { LteTag } : null, null);
            }
            _ea.GetEvent<ApplicationShutdownRequestEvent>().Publish(EventArgs.Empty);
        }
        protected virtual bool CanSendException()
        {
            var vm = new ExceptionWindowViewModel("RalnoVan App", null);
            var window = new ExceptionWindow();
            window.DataContext = vm;
            LanguageHelper.ApplyLanguage(window);
            // ShowDialog blocks until the window closes, so the notes read next are what the user
            // entered; a null result counts as declining.
            bool? result = window.ShowDialog();
            _userIssueNotes = vm.UserNotes;
            return result ?? false;
        }
        string ExceptionMessage(Exception ex)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.Append(string.Concat(new string[]
            {
                STACKTRACE_START,
                Environment.NewLine,
                ex.StackTrace,
                Environment.NewLine,
                STACKTRACE_END,
                Environment.NewLine,
                Environment.NewLine
            }));
            stringBuilder.Append(string.Concat(new string[]
            {
                EXCEPTION_CLASS_NAME_START,
                Environment.NewLine,
                ex.GetType().ToString(),
                Environment.NewLine,
                EXCEPTION_CLASS_NAME_END,
                Environment.NewLine
            }));
            string text = stringBuilder.Append(ex.Message).ToString();
            // The trace comes first, so a 130000-character trace fills the whole cut on its own
            // and the type name and message are dropped.
            return text.Substring(0, Math.Min(text.Length, 120000));
        }
    }
}
