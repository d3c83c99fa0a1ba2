using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using RalnoVan.DataStoreConnection;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.SweepDeviceSqlStore.Services;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;

namespace RalnoVan.WSXStorage
{
    /// <summary>
    /// Saves the spectrum capture as a .wsx file: the sweeps of the live recording (IWsxDataModel)
    /// are written into a fresh copy of the bundled template (ITemplateDbPreparer), which is then
    /// copied to the path the user picks (IExportPathProvider).
    /// </summary>
    [Export(typeof(IWSXConfigurator))]
    public class WSXConfigurator : IWSXConfigurator
    {
        private readonly IWsxDataModel _wsxDataModel;
        private readonly ITemplateDbPreparer _templateDbPreparer;
        private readonly IExportPathProvider _exportPathProvider;
        private DateTime _recordingStartTime = DateTime.MinValue;

        [ImportingConstructor]
        public WSXConfigurator(IWsxDataModel wsxDataModel, ITemplateDbPreparer templateDbPreparer, IExportPathProvider exportPathProvider)
        {
            _wsxDataModel = wsxDataModel;
            _templateDbPreparer = templateDbPreparer;
            _exportPathProvider = exportPathProvider;
        }

        /// <summary>
        /// Marks the start of the time frame that ExportFromTimeFrame saves.
        /// </summary>
        public void StartRecording()
        {
            _recordingStartTime = DateTime.Now;
        }

        public Task<bool> ExportFromTimeFrame()
        {
            DateTime start = _recordingStartTime;
            return ExportAsync(session => _wsxDataModel.GetSweepDataForSession(session, start, DateTime.Now));
        }

        public Task<bool> ExportFromStart()
        {
            return ExportAsync(_wsxDataModel.GetAllDataForSession);
        }

        /// <summary>
        /// Gives false when the user cancels the path choice (an empty path); nothing is written then.
        /// </summary>
        private async Task<bool> ExportAsync(Func<ISessionInfo, IEnumerable<SweepDataElement>> sweepsOf)
        {
            string path = await _exportPathProvider.GetPathAsync();
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            string templateCopy = _templateDbPreparer.PrepareTemplateDb();
            var sessions = new[] { _wsxDataModel.ItsTwoFourGHzSessionInfo, _wsxDataModel.ItsFiveGHzSessionInfo, _wsxDataModel.ItsSixGHzSessionInfo }
                .Where(session => session != null)
                .Select(session => new { Session = session, Sweeps = sweepsOf(session).ToList() })
                .ToList();

            // The copy is written through a connection of its own, so the live recording's stays open.
            var target = new SweepDeviceSQLiteStore(new SqliteConnection());
            target.ReInitializeDatabase(templateCopy);
            try
            {
                foreach (var recorded in sessions)
                {
                    target.CreateSession(recorded.Session);
                    if (recorded.Sweeps.Any())
                    {
                        target.LogDataForSession(recorded.Session, recorded.Sweeps);
                    }
                }
            }
            finally
            {
                target.CloseDataStoreConnection();
            }

            File.Copy(templateCopy, path, true);
            return true;
        }
    }
}
