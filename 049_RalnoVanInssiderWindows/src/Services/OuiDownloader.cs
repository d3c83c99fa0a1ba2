/*
 * Keeps a local OUI file current by downloading it into a working file and keeping a backup copy
 * to fall back on. UpdateLocalOuiFile first claims the update through StartOuiDownloadTask, then
 * starts the download and chains HandleCompletedDownload, which releases the claim and reconciles
 * the working and backup files. The success flag is shared state: it is set true when an update
 * starts and cleared by any step that sees a failure. A successful update stores its time in app
 * settings.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Net;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export]
    public class OuiDownloader
    {
        const string uri = "https://oui-updates.example/oui";
        public const string LAST_OUI_UPDATE_EXECUTED_SETTINGS_KEY = "lastOuiUpdateExecutedTime";

        private readonly WebClient _webClient;
        private readonly OuiPathsProvider _pathsProvider;
        private readonly IAppSettingsAccessor _appSettingsAccessor;
        /// <summary>
        /// Prevents overlapping updates; StartOuiDownloadTask sets it and only the download
        /// continuation clears it.
        /// </summary>
        protected bool _updateInProgress = false;
        bool _itsDowloadSuccessfulFlag = false;
        public bool ItsDowloadSuccessfulFlag
        {
            get { return _itsDowloadSuccessfulFlag; }
            internal set { _itsDowloadSuccessfulFlag = value; }
        }

        [ImportingConstructor]
        public OuiDownloader(OuiPathsProvider pathsProvider,
            IAppSettingsAccessor appSettingsAccessor)
        {
            _webClient = new WebClient();
            _appSettingsAccessor = appSettingsAccessor;
            _pathsProvider = pathsProvider;
        }

        public void CancelDownload()
        {
            _webClient.CancelAsync();
        }

        /// <summary>
        /// Downloads new OUI file if it is out of date.
        /// </summary>
        /// <returns>Task which you can wait on to ensure update is complete.</returns>
        public virtual Task UpdateLocalOuiFile()
        {
            if (!StartOuiDownloadTask())
                return Task.FromResult<object>(null); //If an update is already in progress just return a completed task.

            // ContinueWith runs whether the download succeeds, faults or is cancelled, so in each
            // of those outcomes the flag is released and the files are reconciled.
            return DownloadOuiFile(uri, _pathsProvider.ItsWorkingOuiFile)
                .ContinueWith(HandleCompletedDownload);
        }

        internal bool StartOuiDownloadTask()
        {
            if (_updateInProgress)
            {
                ItsDowloadSuccessfulFlag = false;
                return false; //If an update is in progress, notify user
            }

            _updateInProgress = true;
            ItsDowloadSuccessfulFlag = true;

            return true; //Let user know OUI download is beginning. 
        }

        internal void HandleCompletedDownload(bool hasFailure, ICurrentDateTimeProvider currentDateTimeProvider)
        {
            _updateInProgress = false;

            string ouiPath = _pathsProvider.ItsWorkingOuiFile;
            string backupOuiPath = _pathsProvider.ItsBackupOuiFile;

            // The task outcome alone is not enough. With no network, for example, the returned
            // task has already completed successfully, so only the cleared flag marks the run as
            // failed and causes the backup to be restored.
            bool hasFailed = !ItsDowloadSuccessfulFlag | hasFailure;
            if (hasFailed)
            {
                ItsDowloadSuccessfulFlag = false;
            }

            if (!hasFailed && File.Exists(ouiPath))
            {
                // File.Copy does not overwrite, so the old backup is deleted first; deleting a
                // missing file does not throw.
                File.Delete(backupOuiPath);
                File.Copy(ouiPath, backupOuiPath);
                UpdateOuiLastUpdatedDate(currentDateTimeProvider.RalnoVanDateTimeNow);
            }
            else if (hasFailed && File.Exists(backupOuiPath))
            {
                File.Delete(ouiPath);
                File.Copy(backupOuiPath, ouiPath);
            }
            else
            {
                // This branch is reached on success with no working file, or on failure with no
                // backup, and it removes both files.
                File.Delete(ouiPath);
                File.Delete(backupOuiPath);
            }
        }

        public DateTime CheckWhenOuiWasLastUpdated()
        {
            return _appSettingsAccessor.ReadDefaultSetting<DateTime>(LAST_OUI_UPDATE_EXECUTED_SETTINGS_KEY);
        }

        public void UpdateOuiLastUpdatedDate(DateTime dateTime)
        {
            _appSettingsAccessor.WriteDefaultSetting<DateTime>(LAST_OUI_UPDATE_EXECUTED_SETTINGS_KEY, dateTime);
        }

        Task DownloadOuiFile(string uri, string ouiPath)
        {
            Task task = Task.FromResult<object>(null);

            if (NetworkInterface.GetIsNetworkAvailable())
            {
                // The old working file is removed before downloading so that a failed download
                // leaves no stale content at the working path.
                File.Delete(ouiPath);
                try
                {
                    task = _webClient.DownloadFileTaskAsync(uri, ouiPath);
                }
                catch (WebException e)
                {
                    ItsDowloadSuccessfulFlag = false;
                    System.Diagnostics.Debug.WriteLine(string.Format("Error while retrieving OUI file from URI={0} : Exception={1}", uri, e.Dump()));
                }
            }
            else
            {
                ItsDowloadSuccessfulFlag = false;
                System.Diagnostics.Debug.WriteLine("Network dicsonnected while attempting to retrieve OUI file");
            }

            return task;
        }

        void HandleCompletedDownload(Task task)
        {
            // Faulted or cancelled tasks, including ones cancelled through CancelDownload, count
            // as failures.
            var hasFailue = task.Status != TaskStatus.RanToCompletion;
            HandleCompletedDownload(hasFailue, SystemTimeProvider.Instance);
        }
    }
}
