/*
 * Keeps per-access-point metadata (alias or SSID, vendor, make/model, broadcast name) in a
 * dictionary keyed by the MAC's GetShifted value, and persists it as a headerless CSV file in the
 * data folder. The dictionary and file path are filled lazily by the first GetMetaData call, so
 * AddOrUpdateMetaData and the save it triggers rely on that load having happened first. Events
 * from the event aggregator drive both directions. Edits flow in through AddOrUpdateMetaData,
 * which rewrites the whole file each time. Newly added BSSIDs are filled from the stored values.
 */
using CsvHelper;
using CsvHelper.Configuration;
using RalnoVan.Infrastructure.Events;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Contract exposed to other parts of the program for reading and merging stored access point
    /// metadata.
    /// </summary>
    public interface IAPMetaDataFileService
    {
        void AddOrUpdateMetaData(BssidDetails newMetaData);
        BssidDetails GetMetaData(IMacAddress macAddress);
    }

    /// <summary>
    /// Exported through MEF as the IAPMetaDataFileService implementation.
    /// </summary>
    [Export(typeof(IAPMetaDataFileService))]
    public class APMetaDataFileService : IAPMetaDataFileService, IDisposable
    {
        #region Fields

        /// <summary>
        /// Guards only the null check and lazy load in GetMetaData; lookups and updates run outside
        /// it.
        /// </summary>
        private readonly object metaDataLocker = new object();

        /// <summary>
        /// Null until GetMetaData first runs; each value's Mac.GetShifted() equals its key.
        /// </summary>
        private Dictionary<ulong, BssidDetails> _metaDataDictionary;
        private const string APMetaDataFileName = "AccessPointMetaData.csv";
        /// <summary>
        /// Set only by LoadMetaDataFile; SaveMetaDataFile writes to whatever path is stored here.
        /// </summary>
        private string _metaDataFilePath;
        private IEventAggregator _eventAggregator;
        private IUnilyticsLogger _unilyticsLogger;

        #endregion

        #region Constructor

        /// <summary>
        /// Subscribing here means metadata events are handled as soon as MEF builds the service.
        /// </summary>
        [ImportingConstructor]
        public APMetaDataFileService(IEventAggregator eventAggregator, IUnilyticsLogger unilyticsLogger)
        {
            _eventAggregator = eventAggregator;

            _unilyticsLogger = unilyticsLogger;

            InitializeEventSubscriptions();
        }

        #endregion

        #region Event Handling
        private void InitializeEventSubscriptions()
        {
            _eventAggregator.GetEvent<AccessPointMetaDataChangedEvent>().Subscribe(AccessPointMetaDataChanged);
            _eventAggregator.GetEvent<BssidAddedEvent>().Subscribe(BssidAdded);
        }

        /// <summary>
        /// Edits with blank fields do not erase stored values, because AddOrUpdateMetaData copies
        /// only non-empty strings onto an existing entry.
        /// </summary>
        private void AccessPointMetaDataChanged(IBssidDetails ap)
        {
            if (ap == null)
            {
                return;
            }

            var updatedMetaData = new BssidDetails(ap.Mac, ap.VendorName)
            {
                AliasOrSsid = ap.AliasName,
                ApMakeModel = ap.ApMakeModel,
                BroadcastName = ap.BroadcastName
            };
            AddOrUpdateMetaData(updatedMetaData);
        }

        /// <summary>
        /// Overwrites all four fields on the incoming object with the stored ones, even when a
        /// stored field is empty.
        /// </summary>
        private void BssidAdded(IBssidDetails ap)
        {
            if (ap == null)
            {
                return;
            }

            // Often the first lookup, so this call usually triggers loading the CSV file.
            var metaData = GetMetaData(ap.Mac);
            if(metaData != null)
            {
                ap.AliasName = metaData.AliasOrSsid;
                ap.ApMakeModel = metaData.ApMakeModel;
                ap.VendorName = metaData.VendorName;
                ap.BroadcastName = metaData.BroadcastName;
            }
        }
        #endregion

        void LoadMetaDataFile()
        {
            // A fresh empty dictionary is made before reading, so a missing or unreadable file
            // still leaves a usable empty map.
            _metaDataDictionary = new Dictionary<ulong, BssidDetails>();
            _metaDataFilePath = FileSystemService.GetFullDataFilePath(APMetaDataFileName);

            LoadMetaData();
        }
        public void AddOrUpdateMetaData(BssidDetails newMetaData)
        {
            var macAddress = newMetaData.Mac.GetShifted();

            try
            {
                if (!_metaDataDictionary.ContainsKey(macAddress))
                {
                    // A new MAC stores the caller's object itself, so later changes to that object
                    // show up in the map.
                    _metaDataDictionary.Add(macAddress, newMetaData);
                }
                else
                {
                    // Merge example: stored alias "Lobby" with make "" merged with new alias ""
                    // and make "X" gives alias "Lobby" and make "X".
                    var currentMetaData = _metaDataDictionary[macAddress];
                    // Only overwrite fields that have values
                    if (!String.IsNullOrEmpty(newMetaData.AliasOrSsid))
                        currentMetaData.AliasOrSsid = newMetaData.AliasOrSsid;
                    if (!String.IsNullOrEmpty(newMetaData.ApMakeModel))
                        currentMetaData.ApMakeModel = newMetaData.ApMakeModel;
                    if (!String.IsNullOrEmpty(newMetaData.VendorName))
                        currentMetaData.VendorName = newMetaData.VendorName;
                    if (!String.IsNullOrEmpty(newMetaData.BroadcastName))
                        currentMetaData.BroadcastName = newMetaData.BroadcastName;
                }
            }
            catch (ArgumentOutOfRangeException)
            {
                // An exception thrown here is due to a faulty access point mac address. 
                // Thus, this access point won't be added to the metaDataDictionary.
            }

            // The whole file is rewritten after every call, including calls that changed nothing.
            SaveMetaDataFile();
        }

        public BssidDetails GetMetaData(IMacAddress macAddress)
        {
            lock (metaDataLocker)
            {
                if (_metaDataDictionary == null)
                {
                    LoadMetaDataFile();
                }
            }

            // The shifted numeric value matches the key used both by the loader and by
            // AddOrUpdateMetaData.
            var macAddressValue = macAddress.GetShifted();
            if (_metaDataDictionary.ContainsKey(macAddressValue))
            {
                return _metaDataDictionary[macAddressValue];
            }

            return null;
        }

        #region FileAccess

        /// <summary>
        /// Load the .csv file containing the meta data
        /// </summary>
        /// <returns>true for success, false on failure</returns>
        private bool LoadMetaData()
        {
            try
            {
                // A missing file is only traced; the map stays empty and the first save creates
                // the file.
                if (!File.Exists(_metaDataFilePath))
                {
                    Trace.TraceError("AP metadata file does not exist: " + _metaDataFilePath);
                    return false;
                }

                using (var sr = new StreamReader(_metaDataFilePath))
                {
                    // There is no header row, and MissingFieldFound is null, so rows with fewer
                    // than five fields do not throw.
                    var csv = new CsvReader(sr, new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture) {

                    HasHeaderRecord = false,
                    MissingFieldFound = null });

                    while (csv.Read())
                    {
                        // Column order is MAC as ulong, alias, vendor, make/model, then an
                        // optional broadcast name, matching SaveMetaDataFile.
                        var hasMac = csv.TryGetField<ulong>(0, out var mac);
                        var hasAlias = csv.TryGetField<string>(1, out var alias);
                        var hasVendor = csv.TryGetField<string>(2, out var vendor);
                        var hasMakeModel = csv.TryGetField<string>(3, out var makeModel);

                        // Its success is not checked; when the fifth column is absent the out
                        // value is the default null.
                        csv.TryGetField<string>(4, out var broadcastName);

                        // Rows whose first field does not parse as a ulong are skipped entirely.
                        if (!hasMac)
                            continue;

                        if (!hasAlias)
                            alias = string.Empty;
                        if (!hasVendor)
                            vendor = string.Empty;
                        if (!hasMakeModel)
                            makeModel = string.Empty;

                        Trace.WriteLine($"Loaded APMetaData: MAC={mac}, Alias={alias}, Vendor={vendor}, MakeModel={makeModel}, BroadcastName={broadcastName}");
                        try
                        {
                            var newMetaData = new BssidDetails(mac, vendor)
                            {
                                AliasOrSsid = alias,
                                ApMakeModel = makeModel,
                                BroadcastName = broadcastName
                            };

                            // The indexer is used instead of Add, so when the same MAC appears in
                            // several rows the last row wins.
                            _metaDataDictionary[mac] = newMetaData;
                        }
                        catch (ArgumentOutOfRangeException ex)
                        {
                            // Catching per row means one bad row does not stop the remaining rows
                            // from loading.
                            Trace.TraceError("Exception loading AP alias file: " + ex);
                        }
                    }
                }
                Trace.WriteLine("Successfully loaded AP metadata file: " + _metaDataFilePath);
            }
            catch (Exception e)
            {
                // Any other failure ends the load but keeps the entries already read.
                Trace.TraceError("Exception loading AP alias file: " + e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Save the .csv file containing the meta data
        /// </summary>
        private void SaveMetaDataFile()
        {
            try
            {
                // StreamWriter truncates the existing file, so the file always holds exactly the
                // current dictionary.
                using (var stream = new StreamWriter(_metaDataFilePath))
                {
                    var csv = new CsvWriter(stream, System.Globalization.CultureInfo.InvariantCulture);

                    using (var dictionaryEnumerator = _metaDataDictionary.GetEnumerator())
                    {
                        while (dictionaryEnumerator.MoveNext())
                        {
                            var bssidDetails = dictionaryEnumerator.Current.Value;
                            Trace.WriteLine(
                                $"Saving APMetaData: MAC={bssidDetails.Mac.GetShifted()}, Alias={bssidDetails.AliasOrSsid}, Vendor={bssidDetails.VendorName}, MakeModel={bssidDetails.ApMakeModel}, BroadcastName={bssidDetails.BroadcastName}");
                            // The MAC is written as the shifted ulong so the loader can read it
                            // back with TryGetField<ulong> as the key.
                            csv.WriteField(bssidDetails.Mac.GetShifted());
                            csv.WriteField(bssidDetails.AliasOrSsid);
                            csv.WriteField(bssidDetails.VendorName);
                            csv.WriteField(bssidDetails.ApMakeModel);
                            // An empty broadcast name is left out, producing a four-field row that
                            // the loader accepts.
                            if (!String.IsNullOrEmpty(bssidDetails.BroadcastName))
                            {
                                csv.WriteField(bssidDetails.BroadcastName);
                            }
                            csv.NextRecord();
                        }
                    }

                }
                Trace.WriteLine("Successfully saved AP metadata file: " + _metaDataFilePath);
            }
            catch (Exception e)
            {
                // Save failures are only traced; the in-memory entries remain and are written on
                // the next successful save.
                Trace.TraceError("Exception saving AP alias file: " + e);
            }
        }
        #endregion

        /// <summary>
        /// Has an empty body; the event subscriptions made in the constructor stay registered.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
