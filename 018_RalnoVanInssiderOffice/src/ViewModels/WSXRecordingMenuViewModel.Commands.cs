using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Interfaces;

namespace RalnoVan.Inssider.Office.ViewModels
{
    public partial class WSXRecordingMenuViewModel
    {
        /// <summary>
        /// No program in this code base exports a user confirmer, so the menu composes without one.
        /// </summary>
        [ImportingConstructor]
        public WSXRecordingMenuViewModel(IEventAggregator eventAggregator, IWSXConfigurator wsxConfigurator,
            [Import(AllowDefault = true)] IUserConfirmer userConfirmer)
        {
            _eventAggregator = eventAggregator;
            _wsxConfigurator = wsxConfigurator;
            _userConfirmer = userConfirmer;
            ItsStartCommand = new DelegateCommand(StartCommandExecuted, () => !isStarted);
            ItsStopCommand = new DelegateCommand(StopCommandExecuted, () => isStarted);
        }

        /// <summary>
        /// Start: marks the start of the recorded time frame.
        /// </summary>
        private void StartCommandExecuted()
        {
            startClickCount++;
            _wsxConfigurator.StartRecording();
            SetRecording(true);
        }

        private async void StopCommandExecuted()
        {
            await StopAsync();
        }

        /// <summary>
        /// Stop and Save...: saves the time frame since Start as a .wsx file (false when the save is cancelled or
        /// fails; the recording is stopped either way).
        /// </summary>
        internal async Task<bool> StopAsync()
        {
            stopClickCount++;
            SetRecording(false);
            try
            {
                return await _wsxConfigurator.ExportFromTimeFrame();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("WSX recording save failed: " + ex.Message);
                return false;
            }
        }

        private void SetRecording(bool recording)
        {
            isStarted = recording;
            isStopped = !recording;
            _itsStartCommand.RaiseCanExecuteChanged();
            _itsStopCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The menu's clicks of the run, for the usage report at app close.
        /// </summary>
        public Dictionary<string, string> CollectAppCloseData()
        {
            return new Dictionary<string, string>
            {
                { StartClicks, startClickCount.ToString(CultureInfo.InvariantCulture) },
                { StopClicks, stopClickCount.ToString(CultureInfo.InvariantCulture) },
                { RecordingMenuClicked, (startClickCount + stopClickCount > 0).ToString() }
            };
        }
    }
}
