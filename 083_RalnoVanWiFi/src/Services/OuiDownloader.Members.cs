using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Net;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.WiFi.Services
{
    /// <summary>
    /// The update the OUI updater window starts, cancels and reports on. A second update started
    /// while one runs is refused and reported as failed.
    /// </summary>
    public partial class OuiDownloader
    {
        [ImportingConstructor]
        public OuiDownloader(OuiPathsProvider pathsProvider, IAppSettingsAccessor appSettingsAccessor)
        {
            webClient = new WebClient();
            ItsPathsProvider = pathsProvider;
            ItsAppSettingsAccessor = appSettingsAccessor;
        }

        public bool ItsIsOuiFileUpdatedSuccessfully
        {
            get { return ItsDowloadSuccessfulFlag; }
        }

        /// <summary>
        /// default(DateTime) when no update has been recorded yet.
        /// </summary>
        public DateTime ItsLastUpdatedTime
        {
            get { return ItsAppSettingsAccessor.ReadDefaultSetting<DateTime>(LAST_OUI_UPDATE_EXECUTED_SETTINGS_KEY); }
        }

        public void CancelUpdate()
        {
            webClient.CancelAsync();
        }

        /// <summary>
        /// Downloads the vendor list into the working file; the task completes once the working
        /// and backup files have been put in order.
        /// </summary>
        public Task DownloadNewOui()
        {
            if (_updateInProgress)
            {
                ItsDowloadSuccessfulFlag = false;
                return Task.FromResult<object>(null);
            }

            _updateInProgress = true;
            ItsDowloadSuccessfulFlag = true;

            Task download;
            try
            {
                File.Delete(ItsPathsProvider.ItsWorkingOuiFile);
                download = webClient.DownloadFileTaskAsync(OUI_FILE_URL, ItsPathsProvider.ItsWorkingOuiFile);
            }
            catch (Exception e) when (e is WebException || e is IOException)
            {
                download = Task.FromException(e);
            }

            return download.ContinueWith(task => CompleteUpdate(task.Status != TaskStatus.RanToCompletion, DateTime.Now));
        }

        /// <summary>
        /// On success the new file becomes the backup and the time is recorded; on failure the
        /// backup is copied back over the working file.
        /// </summary>
        internal void CompleteUpdate(bool hasFailed, DateTime now)
        {
            _updateInProgress = false;
            string working = ItsPathsProvider.ItsWorkingOuiFile;
            string backup = ItsPathsProvider.ItsBackupOuiFile;

            if (hasFailed)
            {
                ItsDowloadSuccessfulFlag = false;
            }

            if (ItsDowloadSuccessfulFlag && File.Exists(working))
            {
                File.Copy(working, backup, true);
                ItsAppSettingsAccessor.WriteDefaultSetting(LAST_OUI_UPDATE_EXECUTED_SETTINGS_KEY, now);
            }
            else if (File.Exists(backup))
            {
                File.Copy(backup, working, true);
            }
            else
            {
                ItsDowloadSuccessfulFlag = false;
                File.Delete(working);
            }
        }
    }
}
