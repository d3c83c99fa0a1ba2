/*
 * Exports the current analysis as a WSX workbook. It resolves an export folder, builds a document
 * that carries the time range, session state and an optional attachment journal entry, then has
 * the template preparer start the template database and insert report data. On success it
 * publishes a saved event and logs the path. Failures go out as an exception event and an error
 * log. A usage record is always written at the end, whatever the outcome.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Office.DataFactories;
using RalnoVan.Inssider.Office.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.Infrastructure.Threading;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFiFrontend.Enums;
using RalnoVan.WiFiFrontend.Logging;
using RalnoVan.WiFiFrontend.Logging.Events;
using RalnoVan.WiFiFrontend.ViewModels;
using RalnoVan.WSXStorage.Builders;
using RalnoVan.WSXStorage.DataTypeAdapters;
using RalnoVan.WSXStorage.Interfaces;
using RalnoVan.WSXStorage.Models;
using RalnoVan.Leanalytics.Interfaces;
using RalnoVan.Leanalytics.Models;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// View model representing the export layout, export options, and export functionality.
    /// </summary>
    [Export]
    public partial class WSXExportMenuViewModel : NotificationObject
    {
        internal const string ExporterId = "wsx-export";

        private readonly IEventAggregator _eventAggregator;
        private readonly ITemplateDbPreparer _templateDbPreparer;
        private readonly IWSXStorageLoggerService _wsxStorageLoggerService;
        [Import(AllowDefault = true)] internal Lazy<ILeanalyticsLogger> LeanalyticsLogger;
        [Import(AllowDefault = true)] internal Lazy<WiFiAppStateViewModel> WiFiAppStateViewModel;
        [Import] internal Lazy<IExportPathProvider> ExportPathProvider;
        [Import] internal Lazy<ITimeframeSynchronizer> TimeframeSynchronizer;

        /// <summary>
        /// Maps a calling view name to its usage-analytics category, read in the finally block of
        /// ExportToExcel; names missing from the map are logged as they are.
        /// </summary>
        internal Dictionary<string, string> UsageCategoryByViewName;

        /// <summary>
        /// A guard against multiple export requests happening concurrently.
        /// </summary>
        private bool _currentlyExporting;

        private DelegateCommand _exportCommand;

        /// <summary>
        /// Gets a value indicating whether the export is running and the path to export to is set.
        /// </summary>
        public bool ItsCanExportFlag { get; private set; }

        /// <summary>
        /// Gets the command to create a new WSX file and fill it with the specified Office reports.
        /// </summary>
        public DelegateCommand ItsExportCommand { get; private set; }

        /// <summary>
        /// Because this is async void, callers cannot await it or see its exceptions, so every
        /// failure has to be handled inside, by the catch block.
        /// </summary>
        private async void ExportToExcel(DateTime exportStartTime, WiFiAppStateType wiFiAppStateType, string callingViewName, TimeRange timeRange)
        {
            // Matches 2017-06-28_2-05 PM => YYYY-MM-DD_H-mm AM/PM
            // Include HH group to tell if H needs a 0 padding.
            // No colons because this goes into a file name.
            string exportStartTimeString = DataConverter.DateTimeToCustomString(exportStartTime, @"HH argument ranged from 0 to 24, inclusive", "yyyy-MM-dd_h-mm tt");

            try
            {
                // A missing range becomes one whose start and end are both tick zero, so the
                // builder always gets a range object.
                if (timeRange == null)
                {
                    timeRange = new TimeRange(
                        new DateTimeOffset(new DateTime(0)),
                        new DateTimeOffset(new DateTime(0)));
                }

                string exportPath;
                // Only FileNotFoundException from the path provider falls back to the user's
                // Documents folder. Any other fault goes to the outer catch, and the export stops.
                try
                {
                    exportPath = await ExportPathProvider.Value.ItsExportPathRetrievalTask;
                }
                catch (FileNotFoundException)
                {
                    exportPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                }
                // This single path is used for template preparation, report insertion, the saved
                // event and the log message, so all of them refer to the same file.
                var potentialPath = GetExportPath(exportPath, exportStartTimeString);

                WsxDocument wsxDocument;
                // The document must be created before the builder is disposed at the end of this
                // block; after that, only wsxDocument is used.
                using (var documentBuilder = new WsxBuilder())
                {
                    documentBuilder.SetTimeRange(timeRange);
                    // Record state marks the session as "latest"; every other state marks it
                    // "none".
                    if (wiFiAppStateType == WiFiAppStateType.Record)
                    {
                        documentBuilder.SetSessionInformation(new SessionInfo(null, null, null, null, null, null, exportStartTimeString, "latest"));
                    }
                    else
                    {
                        documentBuilder.SetSessionInformation(new SessionInfo(null, null, null, null, null, null, exportStartTimeString, "none"));
                    }

                    // The journal gets an attachment entry only when a saved file path is set and
                    // the file exists. For "My Scan.pcap" the entry text is "name=My_Scan": the
                    // extension is dropped and spaces become underscores.
                    if (!string.IsNullOrEmpty(WiFiAppStateViewModel.Value.ItsSavedFileLocation) && File.Exists(WiFiAppStateViewModel.Value.ItsSavedFileLocation))
                    {
                        var fileName = Path.GetFileNameWithoutExtension(WiFiAppStateViewModel.Value.ItsSavedFileLocation);
                        documentBuilder.AppendEventJournal(new[]
                        {
                            new WSXStorage.Models.InssiderLogEntry("attachment-file",
                            "name=" + fileName.Replace(" ", "_"))
                        });
                    }

                    // Template preparation runs off the calling thread and is awaited before
                    // Create, so it can still add to the builder.
                    await Task.Run(() => _templateDbPreparer.StartTemplateDbAsync(potentialPath, callingViewName, documentBuilder));

                    wsxDocument = documentBuilder.Create();
                }

                // Report info is inserted from the finished document, after the builder has been
                // disposed.
                await Task.Run(() => _templateDbPreparer.InsertReportInfoAsync(wsxDocument, potentialPath, exportStartTime, wiFiAppStateType, _eventAggregator));
                
                // This line is reached only when every earlier step succeeded, so subscribers hear
                // only about completed exports.
                _eventAggregator.GetEvent<DatabaseSavedEvent>().Publish(new DatabaseSavedEventArgs { ExportedFilePath = potentialPath });
                _wsxStorageLoggerService.LogNewMessage(LogLevel.Info, callingViewName + @" was saved at " + potentialPath + @".", @"OfficeExport", "2");
            }
            catch (Exception ex)
            {
                // The user-facing message is fixed; the exception's own text goes in
                // ExceptionMessage and into the error log.
                _eventAggregator.GetEvent<ExceptionsEvent>().Publish(new ExceptionEventArgs
                {
                    Message = Strings.ExceptionsEvent_ErrorOccurred_Exporting_to_Excel,
                    ExceptionMessage = ex.Message
                });
                _wsxStorageLoggerService.LogNewMessage(LogLevel.Error, $"OfficeExport: {ex.Message}");
            }
            finally
            {
                // Don't want to log custom graph layouts
                if (callingViewName.Contains(@"Custom"))
                {
                    // Every view whose name contains "Custom" is counted under one category, so
                    // individual layout names never reach analytics.
                    callingViewName = @"CustomGraphs";
                }
                // if we can't find the view name in the map, use the original view name
                string usageCategory;
                // The lookup uses the name after the custom rewrite, so "CustomGraphs" is the key
                // looked up for all custom views.
                if (!UsageCategoryByViewName.TryGetValue(callingViewName, out usageCategory))
                {
                    usageCategory = callingViewName;
                }
                LeanalyticsLogger.Value.LogNewUsage(LeanalyticsUsageType.OfficeExport, usageCategory);
            }
        }
    }
}
