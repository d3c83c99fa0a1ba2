using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Interfaces;

namespace RalnoVan.Inssider.Office.ViewModels
{
    public partial class WSXExportMenuViewModel
    {
        [ImportingConstructor]
        public WSXExportMenuViewModel(IEventAggregator eventAggregator, IWSXConfigurator wsxConfigurator)
        {
            itsEventAggregator = eventAggregator;
            itsWSXConfigurator = wsxConfigurator;
            ItsCanExportFlag = true;
            mExportCommand = new DelegateCommand(ExportCommandExecuted, () => ItsCanExportFlag);
            ItsExportCommand = mExportCommand;
        }

        private async void ExportCommandExecuted()
        {
            await ExportAsync();
        }

        /// <summary>
        /// Exports the whole capture to a .wsx file; the command is disabled while the export runs.
        /// A failure is reported to the analytics logger (when there is one) and gives false.
        /// </summary>
        internal async Task<bool> ExportAsync()
        {
            SetCanExport(false);
            try
            {
                return await itsWSXConfigurator.ExportFromStart();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("WSX export failed: " + ex.Message);
                if (itsLeanalyticsLogger != null)
                {
                    itsLeanalyticsLogger.Value.LogException(ex);
                }
                return false;
            }
            finally
            {
                SetCanExport(true);
            }
        }

        private void SetCanExport(bool canExport)
        {
            ItsCanExportFlag = canExport;
            mExportCommand.RaiseCanExecuteChanged();
        }
    }
}
