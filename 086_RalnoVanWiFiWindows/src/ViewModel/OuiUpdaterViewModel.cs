/*
 * Adapts an OUI downloader for data binding by exposing status, progress and a formatted
 * last-updated time, each of which raises a change notification when set. StartUpdate marks the
 * status in progress, then chains a continuation on the downloader's task. The continuation reads
 * the downloader's success flag to choose Completed or Failed, sets progress to 100 or 0, and
 * refreshes the time only on success. CancelUpdate forwards to the downloader.
 */
using System;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Services;
using RalnoVan.WiFi.Windows.Enums;

namespace RalnoVan.WiFi.Windows.ViewModel
{
    public class OuiUpdaterViewModel : NotificationObject
    {
        private readonly OuiDownloader _ouiDownloader;
        private OuiUpdateStatusEnum _ouiUpdateStatusEnum;
        private int _ouiUpdateProgressValue;
        private string _lastUpdated;

        public int ItsOuiUpdateProgressValue
        {
            get { return _ouiUpdateProgressValue; }
            set
            {
                _ouiUpdateProgressValue = value;
                RaisePropertyChanged(() => ItsOuiUpdateProgressValue);
            }
        }

        public OuiUpdateStatusEnum ItsOuiUpdateStatusEnum
        {
            get { return _ouiUpdateStatusEnum; }
            set
            {
                _ouiUpdateStatusEnum = value;
                RaisePropertyChanged(() => ItsOuiUpdateStatusEnum);
            }
        }

        public string ItsLastUpdated
        {
            get { return _lastUpdated; }
            set
            {
                _lastUpdated = value;
                RaisePropertyChanged(() => ItsLastUpdated);
            }
        }

        public OuiUpdaterViewModel(OuiDownloader ouiDownloader)
        {
            _ouiDownloader = ouiDownloader;
            // Seeds the displayed text from the downloader's stored time, so the window shows the
            // previous update before any new one runs.
            UpdateLastUpdatedString(_ouiDownloader.ItsLastUpdatedTime);
            ItsOuiUpdateStatusEnum = OuiUpdateStatusEnum.NotStarted;
        }

        public Task StartUpdate()
        {
            ItsOuiUpdateStatusEnum = OuiUpdateStatusEnum.InProgress;
            // The continuation runs whether the download finishes, faults or is cancelled, and it
            // judges the outcome by the success flag, not by the task's status. The returned task
            // completes after these properties are set and does not carry the download's
            // exception.
            return _ouiDownloader.DownloadNewOui().ContinueWith((Task result) => 
            {
                if (_ouiDownloader.ItsIsOuiFileUpdatedSuccessfully)
                {
                    ItsOuiUpdateStatusEnum = OuiUpdateStatusEnum.Completed;
                }
                else
                {
                    ItsOuiUpdateStatusEnum = OuiUpdateStatusEnum.Failed;
                }

                // Progress jumps straight to 100 or 0, and no intermediate values are set here.
                ItsOuiUpdateProgressValue = _ouiDownloader.ItsIsOuiFileUpdatedSuccessfully ? 100 : 0;

                if (ItsOuiUpdateStatusEnum == OuiUpdateStatusEnum.Completed)
                {
                    // Uses the local time when the continuation runs, not the downloader's stored
                    // time.
                    DateTime date = DateTime.Now;
                    UpdateLastUpdatedString(date);
                }
            });
        }

        private void UpdateLastUpdatedString(DateTime date)
        {
            // "g" is the current culture's short date followed by its short time, with no seconds.
            ItsLastUpdated = date.ToString("g");
        }

        public void CancelUpdate()
        {
            _ouiDownloader.CancelUpdate();
        }
    }
}
