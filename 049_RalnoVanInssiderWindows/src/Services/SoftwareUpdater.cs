/*
 * Checks for and downloads application updates in the background as soon as it is constructed, and
 * reports each stage through event-aggregator events. The background check stores the update
 * manager and the update info in fields, and a later RestartAppEvent uses them to apply the update
 * and restart. Failures during the check or download are published as an update-failed event with
 * the exception text instead of being thrown.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Events;
using Velopack;
using Velopack.Sources;

namespace RalnoVan.Inssider.Windows.Services
{
    [Export]
    public class SoftwareUpdater
    {
        private string _updateVersion;

        private readonly IAppInfoBase _appInfo;
        private readonly IEventAggregator _eventAggregator;
        private UpdateManager _updateManager;
        private UpdateInfo _updateInfo;

        [ImportingConstructor]
        public SoftwareUpdater(IEventAggregator eventAggregator, IAppInfoBase appInfo)
        {
            _appInfo = appInfo;
            _eventAggregator = eventAggregator;
            _eventAggregator.GetEvent<RestartAppEvent>().Subscribe(DoRestartApp);
            UpdateApp();
        }

        private void DoRestartApp(bool isRestart)
        {
            try
            {
                // Both fields are set only by the background check, and _updateInfo stays null
                // when no update was found, so a restart request before then does nothing.
                if (_updateInfo != null && _updateManager != null)
                    _updateManager.ApplyUpdatesAndRestart(_updateInfo.TargetFullRelease, null);
            }
            catch (Exception)
            {
            }
        }

        private void UpdateApp()
        {
            var updateUrl = _appInfo.GetUpdateUrl();
            Task.Run(async () =>
            {
                var source = new SimpleWebSource(updateUrl, null, 30d);
                _updateManager = new UpdateManager(source, null, null);
                try
                {
                    _updateInfo = await _updateManager.CheckForUpdatesAsync();
                    // A null result means no newer release is available, and no events are
                    // published.
                    if (_updateInfo == null) return;

                    _updateVersion = _updateInfo.TargetFullRelease.Version.ToString();

                    _eventAggregator.GetEvent<UpdatingVersionEvent>().Publish(_updateVersion);
                    await _updateManager.DownloadUpdatesAsync(_updateInfo, ReportUpdateProgress);

                    _eventAggregator.GetEvent<UpdatedVersionEvent>().Publish(_updateVersion);
                }
                catch (Exception e)
                {
                    _eventAggregator.GetEvent<UpdateFailedEvent>().Publish(e.Dump());
                }
            });
        }

        /// <summary>
        /// Forwards each progress value the download reports as a progress event.
        /// </summary>
        private void ReportUpdateProgress(int x)
        {
            _eventAggregator.GetEvent<UpdatingVersionProgressEvent>().Publish(x);
        }
    }
}
