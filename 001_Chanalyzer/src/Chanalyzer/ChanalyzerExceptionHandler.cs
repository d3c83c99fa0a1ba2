/*
 * Routes unhandled exceptions from the Windows Forms UI thread and from the application domain
 * into one handler. For most errors, that handler asks the user whether to send a remote report.
 * For configuration errors, it moves the broken configuration file aside instead. The constructor
 * wires both subscriptions and creates the remote logger, so the handlers are active as soon as an
 * instance exists. HandleException sets the error flag, picks one of these paths and then
 * publishes a shutdown request through the event aggregator, unless the process has already
 * exited.
 */
using Chanalyzer.Properties;
using RalnoVan.ExceptionHandling;
using RalnoVan.ExceptionHandling.ViewModels;
using RalnoVan.Helper;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using RalnoVan.Infrastructure.Events;

namespace Chanalyzer
{
    public partial class ChanalyzerExceptionHandler
    {
        #region Private Member(s).
        /// <summary>
        /// Built from the reporting service base address in resources; used only when the user
        /// confirms the exception dialog.
        /// </summary>
        internal RemoteExceptionLogger RemoteLogger;
        /// <summary>
        /// Replaced on every run of the exception dialog and sent with the report that follows it.
        /// </summary>
        private string _UserInputText;
        private IEventAggregator _EventAggregator;

        #endregion Private Member(s).

        #region Property(s).

        private bool _ItsErrorOccurredFlag = false;
        /// <summary>
        /// Set to true by every HandleException call; nothing in this class clears it.
        /// </summary>
        public bool ItsErrorOccurredFlag
        {
            get { return _ItsErrorOccurredFlag; }
            private set { _ItsErrorOccurredFlag = value; }
        }
        #endregion Property(s).

        #region Constructor(s).

        public ChanalyzerExceptionHandler(IEventAggregator ea)
        {
            _EventAggregator = ea;
            CreateGlobalExceptionHandlers();
        }

        #endregion Constructor(s).

        #region Private Method(s).

        private void CreateGlobalExceptionHandlers()
        {
            Application.ThreadException += new ThreadExceptionEventHandler(ThreadExceptionHandler);
            RemoteLogger = new RemoteExceptionLogger(new Uri(Resources.ExceptionReportingServiceBaseAddressUrl));
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);
        }

        internal void HandleException(Exception e, bool isTerminating = false)
        {
            ItsErrorOccurredFlag = true;
            // Looks only at the exception itself and its direct InnerException; a configuration
            // error nested deeper takes the reporting path.
            var cee = e as ConfigurationErrorsException ?? e.InnerException as ConfigurationErrorsException;

            if (cee == null)
            {
                if (CanSendException())
                    RemoteLogger.SendReport(e, _UserInputText, GetEntireStackTrace(e));
            }
            else
            {
                // Runs whether or not the process is terminating, so the configuration file is
                // moved aside in both cases.
                var consumerInvalidFlag = IsConsumerInvalidException(cee);
                if (!isTerminating)
                {
                    ReportPriorSetupFailed(consumerInvalidFlag);
                    // Exit code 1 ends the process here, so the shutdown event below is not
                    // published on this path.
                    Environment.Exit(1);
                }
            }

            _EventAggregator.GetEvent<ApplicationShutdownRequestEvent>().Publish(EventArgs.Empty);
        }

        private static void ReportPriorSetupFailed(bool success)
        {
            if (success)
            {
                MessageBox.Show(Resources.SetupFixed_Body, 
                    Resources.FirstRunWindowFormTitleBarText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            MessageBox.Show(Resources.FailedToFixSetup_Body, 
                Resources.FirstRunWindowFormTitleBarText, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Copies the file named by the nested configuration error to a .bak sibling, overwriting
        /// any older backup, then deletes the original. Returns true only if both steps succeed,
        /// and false when there is no nested error or a file operation throws.
        /// </summary>
        private bool IsConsumerInvalidException(ConfigurationErrorsException e)
        {
            bool success = false;
            var innerException = e.InnerException as ConfigurationErrorsException;
            if (innerException == null)
                return false;

            string filePath = innerException.Filename;
            try
            {
                File.Copy(filePath, filePath + ".bak", true);
                File.Delete(filePath);
                success = true;
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Shows the exception window modally; a null dialog result counts as false, so no report
        /// is sent.
        /// </summary>
        protected virtual bool CanSendException()
        {
            var viewModel = new ExceptionWindowViewModel(Resources.Exception_WindowTitle);

            var exceptionForm = new ExceptionWindow();
            exceptionForm.DataContext = viewModel;
            exceptionForm.Title = Resources.PostExceptionMessage_WindowTitle;
            DockForm.DockIntoWizardWindow(exceptionForm);
            var result = exceptionForm.ShowDialog();
            // Read after ShowDialog, so the report carries what the user typed into the window.
            _UserInputText = viewModel.PreserveAndGetUserInputText();
            return result.GetValueOrDefault();
        }

        private void ThreadExceptionHandler(Object sender, ThreadExceptionEventArgs t)
        {
            HandleException(t.Exception, false);
        }

        private void UnhandledExceptionHandler(Object sender, UnhandledExceptionEventArgs t)
        {
            HandleException(t.ExceptionObject as Exception, false);
        }

        #endregion Private Method(s).
    }
}
