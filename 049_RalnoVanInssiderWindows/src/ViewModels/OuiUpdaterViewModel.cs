/*
 * Tracks a download of the local OUI file and exposes its status, progress and last-update date as
 * change-notifying properties for binding. The constructor seeds the date from the downloader, and
 * StartUpdate runs the download and then updates the same properties from a continuation. Success
 * or failure is read from the downloader's flag, not from the task's own state, so a faulted or
 * cancelled task still ends in Failure.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using RalnoVan.Inssider.Windows.Enums;
using RalnoVan.WiFiScanner.Windows.Enums;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Inssider.Windows.ViewModels
{
    [Export]
    public class OuiUpdaterViewModel : NotificationObject
    {
        /// <summary>
        /// The downloader holds the download state; the properties here only mirror it.
        /// </summary>
        private readonly OuiDownloader _ouiDownloader;
        private OuiUpdateStatusEnum _ouiUpdateStatusEnum;
        private int _ouiUpdateProgressValue;
        private string _itsLastUpdated;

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

        public String ItsLastUpdated
        {
            get { return _itsLastUpdated; }
            set
            {
                _itsLastUpdated = value;
                RaisePropertyChanged(() => ItsLastUpdated);
            }
        }
        [ImportingConstructor]
        public OuiUpdaterViewModel(OuiDownloader ouiDownloader)
        {
            _ouiDownloader = ouiDownloader;

            ItsOuiUpdateStatusEnum = OuiUpdateStatusEnum.Unknown;
            // Seeds the displayed date from the downloader before any update has run.
            CheckUpdateDate(_ouiDownloader.CheckWhenOuiWasLastUpdated());
        }

        public Task StartUpdate()
        {
            ItsOuiUpdateStatusEnum = OuiUpdateStatusEnum.Updating;

            // The explicit Action<Task> picks the Task overload of CheckUpdateDate, not the
            // DateTime one. With no continuation options it runs however the download ends.
            return _ouiDownloader.UpdateLocalOuiFile().ContinueWith(new Action<Task>(CheckUpdateDate));
        }

        private void CheckUpdateDate(DateTime lastUpdated)
        {
            // Produces the full month name, a two-digit day and a four-digit year, in the current
            // culture.
            ItsLastUpdated = lastUpdated.ToString("MMMM dd, yyyy");
        }

        public void CancelUpdate()
        {
            // If the download's continuation runs after this reset, it sets status and progress
            // again from the flag.
            _ouiDownloader.CancelDownload();

            // reset
            ItsOuiUpdateStatusEnum = OuiUpdateStatusEnum.Unknown;
            ItsOuiUpdateProgressValue = 0;
        }

        private void CheckUpdateDate(Task task)
        {
            // A successful download gives Success and 100; anything else gives Failure and 0, with
            // no value in between.
            ItsOuiUpdateStatusEnum = _ouiDownloader.ItsDowloadSuccessfulFlag
                ? OuiUpdateStatusEnum.Success
                : OuiUpdateStatusEnum.Failure;
            ItsOuiUpdateProgressValue = _ouiDownloader.ItsDowloadSuccessfulFlag ? 100 : 0;

            if (ItsOuiUpdateStatusEnum == OuiUpdateStatusEnum.Success)
            {
                // The shown date is the moment the update finished here, not a time read from the
                // file.
                var ouiFileLastUpdated = DateTime.Now;

                CheckUpdateDate(ouiFileLastUpdated);
            }
        }
    }
}
