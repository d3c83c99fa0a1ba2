/*
 * Keeps a cache of per-client metadata, keyed by a shifted MAC value, and saves it as a headerless
 * CSV in the application base directory. The cache loads on the first lookup or update. A legacy
 * alias CSV is imported and moved aside, then the main CSV is read over it. The main file is
 * written if it is absent, and a backup copy is made. The constructor's three event subscriptions
 * feed changes into AddOrUpdateMetaData, which merges fields and rewrites the whole file; newly
 * added clients get their stored alias, make and broadcast name through GetMetaData.
 */
namespace RalnoVan.Inssider.Windows.Services
{
    using System;
    using System.Linq;
    using System.ComponentModel.Composition;
    using CsvHelper;
    using CsvHelper.Configuration;
    using System.Collections.Generic;
    using System.IO;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.WiFi.Core.Events;
    using RalnoVan.WiFi.Core.Interfaces;
    using RalnoVan.WiFi.Interfaces;
    using RalnoVan.WiFiAnalytics.Events;
    using RalnoVan.WiFiAnalytics.Interfaces;
    using RalnoVan.WiFiAnalytics.Models;
    using RalnoVan.UnilyticsLogger.Interfaces;
    using RalnoVan.Diagnostics;

    /// <summary>
    /// Exported to MEF as IClientMetaDataService; the importing constructor receives the event
    /// aggregator and logger from the container.
    /// </summary>
    [Export(typeof(IClientMetaDataService))]
    public class ClientMetaDataFileService : IClientMetaDataService, IDisposable
    {
        private IEventAggregator _eventAggregator;
        private const string _aliasExceptionMessage = "Exception saving alias file:";
        private const string _aliasLoadExceptionMessage = "Exception loading alias file:";
        private const string _clientAliasFilename = "ClientAlias.csv";
        private string _clientAliasFileLocation;
        private const string _eventDataFilename = "ClientMetaData.csv";
        private string _eventDataFileLocation;
        private const string _backupFilename = "ClientMetaData-backup.csv";
        private string _backupFileLocation;

        /// <summary>
        /// Guards only the null check and the load of _metaData, so two first callers do not both
        /// run LoadMetaData.
        /// </summary>
        private readonly object _syncBlock = new object();

        /// <summary>
        /// Null until the first GetMetaData or AddOrUpdateMetaData call runs LoadMetaData; keys are
        /// the ulong shifted MAC values, the same numbers written to the first CSV column.
        /// </summary>
        private Dictionary<ulong, ClientMetaData> _metaData;

        private IUnilyticsLogger _unilyticsLogger;

        [ImportingConstructor]
        public ClientMetaDataFileService(IEventAggregator eventAggregator, IUnilyticsLogger unilyticsLogger)
        {
            _eventAggregator = eventAggregator;
            _unilyticsLogger = unilyticsLogger;
            // Events can arrive before any load has happened; each handler reaches the load
            // through GetMetaData or AddOrUpdateMetaData.
            RegisterEvents();
        }

        #region CSV Read/Write
        private void RegisterEvents()
        {
            _eventAggregator.GetEvent<ClientAddedEvent>().Subscribe(OnClientAdded);
            _eventAggregator.GetEvent<ClientMetaDataChangedEvent>().Subscribe(OnClientMetadataChanged);
            _eventAggregator.GetEvent<ClientDetailsEvent>().Subscribe(OnClientDetailsChanged);
        }

        private void LoadMetaData()
        {
            // Assigned before any file is read, so later calls see a non-null dictionary and do
            // not load again, even if the reads below throw.
            _metaData = new Dictionary<ulong, ClientMetaData>();
            string aliasDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string eventDataBackupDirectory = aliasDirectory;
            string eventDataDirectory = aliasDirectory;
            _clientAliasFileLocation = Path.Combine(aliasDirectory, _clientAliasFilename);
            _eventDataFileLocation = Path.Combine(eventDataDirectory, _eventDataFilename);
            _backupFileLocation = Path.Combine(eventDataBackupDirectory, _backupFilename);
            // The alias file is moved aside only after it was read to the end; its rows are
            // already in the dictionary, and the main file read next replaces any entry with the
            // same key.
            if (ProcessAliasFile())
            {
                UpgradeEventDataFile();
            }
            ProcessEventDataFile();
            // Runs last so that, when no main file existed, the rows imported from the alias file
            // are written out before the backup copy is taken.
            PopulateDataFile();
        }

        private void OnClientAdded(IClientDetails client)
        {
            ClientMetaData existingMetaData = GetMetaData(client.MacAddress);
            if (existingMetaData == null)
            {
                return;
            }
            // Alias and make are copied even when empty, but Ssid is replaced only when a stored
            // broadcast name is non-empty.
            client.Alias = existingMetaData.Alias;
            client.DeviceMakeModel = existingMetaData.DeviceMake;
            if (!string.IsNullOrEmpty(existingMetaData.BroadcastName))
            {
                client.Ssid = existingMetaData.BroadcastName;
            }
        }

        private void OnClientMetadataChanged(ClientMetaData metaData)
        {
            AddOrUpdateMetaData(metaData);
        }

        private bool ProcessAliasFile()
        {
            try
            {
                if (!File.Exists(_clientAliasFileLocation))
                {
                    // if the file doesn't exist, then we're done here, end it.
                    return false;
                }

                using (var aliasFile = File.OpenText(_clientAliasFileLocation))
                {
                    CsvConfiguration config = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture);
                    // Rows are positional: the MAC as an unsigned number, then alias, make/model
                    // and broadcast name.
                    config.HasHeaderRecord = false;
                    using (var reader = new CsvReader(aliasFile, config))
                    {
                        while (reader.Read())
                        {
                            // A row that lacks any of the four fields, or whose MAC is not
                            // numeric, is skipped whole; for example, a three-column row is never
                            // loaded.
                            if (!reader.TryGetField(0, out ulong macAddress))
                            {
                                continue;
                            }
                            if (!reader.TryGetField(1, out string alias))
                            {
                                continue;
                            }
                            if (!reader.TryGetField(2, out string makeModel))
                            {
                                continue;
                            }
                            if (!reader.TryGetField(3, out string broadcastName))
                            {
                                continue;
                            }
                            Log.Debug("{0} - {1}", makeModel, broadcastName);
                            try
                            {
                                ClientMetaData clientMetaData = ClientDetailsHelper.CreateClientMetaData(macAddress);
                                clientMetaData.Alias = alias;
                                clientMetaData.DeviceMake = makeModel;
                                // Indexer assignment lets a later row with the same MAC replace an
                                // earlier one instead of throwing as Add would.
                                _metaData[macAddress] = clientMetaData;
                                Log.Debug(string.Format("Loaded ClientMetaData from alias file: MAC={0}, Alias={1}, MakeModel={2}",
                                    macAddress, alias, broadcastName));
                            }
                            catch (ArgumentOutOfRangeException ex)
                            {
                                Log.Debug("{0} {1}", _aliasLoadExceptionMessage, ex.Cleanse());
                            }
                        }
                        // True only after the whole file was read. A missing file, or a caught
                        // ArgumentException or IOException, gives false and leaves the file in
                        // place for the next load; other exceptions reach the caller.
                        return true;
                    }
                }
            }
            catch (ArgumentException ex)
            {
                Log.Debug("{0} {1}", _aliasLoadExceptionMessage, ex.Cleanse());
            }
            catch (IOException ex)
            {
                Log.Debug("{0} {1}", _aliasLoadExceptionMessage, ex.Cleanse());
            }
            return false;
        }

        private void UpgradeEventDataFile()
        {
            // Copy with overwrite and then delete, so an .old file from an earlier upgrade is
            // replaced; exceptions here are not caught and reach the first caller of the lookup or
            // update.
            string oldFile = _clientAliasFileLocation + ".old";
            File.Copy(_clientAliasFileLocation, oldFile, true);
            // afterwards, just delete the file.
            File.Delete(_clientAliasFileLocation);
        }

        private void PopulateDataFile()
        {
            bool fileExists = File.Exists(_eventDataFileLocation);
            // When no main file exists, the dictionary, holding at most the alias-file rows, is
            // written out to create it.
            if (!fileExists)
            {
                UpdateMetaData();
            }

            try
            {
                // Overwrites the backup on every load; if the main file is still missing because
                // the write above failed, the copy throws and the error is only logged.
                File.Copy(_eventDataFileLocation, _backupFileLocation, true);
            }
            catch (Exception ex)
            {
                Log.Error("Exception saving alias file: " + ex.Cleanse());
            }
        }

        private bool ProcessEventDataFile()
        {
            // Filled by TryGetField on every row; alias and make are reset to empty when their
            // field is absent, so a short row gives CreateClientMetaData empty strings rather than
            // what a failed TryGetField leaves.
            ulong macAddress = 0;
            string alias = string.Empty, makeModel = string.Empty;
            uint numStreams = 0;
            uint maxPhyRate = 0;
            double maxSignal = 0;
            string broadcastName = null;
            bool aliasSet, makeModelSet;
            try
            {
                if (!File.Exists(_eventDataFileLocation))
                {
                    Log.Error("Client metadata file does not exist: " + _eventDataFileLocation);
                    return false;
                }
                using (var metaDataFile = File.OpenText(_eventDataFileLocation))
                {
                    CsvConfiguration config = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture);
                    config.HasHeaderRecord = false;
                    // A null BadDataFound makes CsvHelper accept fields with stray quotes instead
                    // of throwing, so one damaged row does not end the load.
                    config.BadDataFound = null;
                    using (var reader = new CsvReader(metaDataFile, config))
                    {
                        while (reader.Read())
                        {
                            // All seven fields are read before the MAC check. Columns 3 to 5 go,
                            // by position, into the numStreams, maxPhyRate and maxSignal
                            // arguments, the same positions where UpdateMetaData writes
                            // DeviceType, DeviceOsType and DeviceOsVersion.
                            bool macAddressSet = reader.TryGetField(0, out macAddress);
                            aliasSet = reader.TryGetField(1, out alias);
                            makeModelSet = reader.TryGetField(2, out makeModel);
                            reader.TryGetField(3, out numStreams);
                            reader.TryGetField(4, out maxPhyRate);
                            reader.TryGetField(5, out maxSignal);
                            reader.TryGetField(6, out broadcastName);
                            if (!macAddressSet)
                            {
                                continue;
                            }

                            if (!aliasSet) alias = string.Empty;
                            if (!makeModelSet) makeModel = string.Empty;
                            try
                            {
                                var metaData = ClientDetailsHelper.CreateClientMetaData(macAddress, alias, makeModel,
                                    numStreams,
                                    maxPhyRate, maxSignal);
                                metaData.BroadcastName = broadcastName;
                                // Replaces any entry imported from the alias file under the same
                                // key.
                                _metaData[macAddress] = metaData;
                            }
                            catch (ArgumentOutOfRangeException ex)
                            {
                                // A row that CreateClientMetaData rejects is logged and skipped;
                                // later rows still load.
                                Log.Error("Exception loading alias file: " + ex.Cleanse());
                                continue;
                            }
                        }
                    }
                }
                Log.Debug("Successfully loaded client metadata file: " + _eventDataFileLocation);
            }
            catch (Exception ex)
            {
                // Any other failure ends the load, and the rows read so far stay in the
                // dictionary.
                Log.Error("Exception loading alias file: " + ex.Cleanse());
                return false;
            }

            return true;
        }

        private void UpdateMetaData()
        {
            ClientMetaData metaData = null;

            try
            {
                // Truncates and rewrites the whole file from the dictionary on every call, so the
                // file matches the cache at write time; a failure is only logged.
                using (var metadataFile = new StreamWriter(_eventDataFileLocation))
                {
                    CsvConfiguration config = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture);
                    config.HasHeaderRecord = false;
                    using (CsvWriter csv = new CsvWriter(metadataFile, config))
                    {
                        foreach (KeyValuePair<ulong, ClientMetaData> kvp in _metaData)
                        {
                            metaData = kvp.Value;
                            Log.Debug(string.Format("Saving ClientMetaData: MAC={0}, Alias={1}, MakeModel={2}, MCS={3}, Streams={4}, Rate={5}, BroadcastName={6}",
                                metaData.MacAddress.GetShifted(),
                                metaData.Alias,
                                metaData.DeviceMake,
                                metaData.DeviceType,
                                metaData.DeviceOsType,
                                metaData.DeviceOsVersion,
                                metaData.BroadcastName));
                            // The shifted value is written here, and it becomes the dictionary key
                            // again when ProcessEventDataFile reads the row back.
                            csv.WriteField(metaData.MacAddress.GetShifted());
                            csv.WriteField(metaData.Alias);
                            csv.WriteField(metaData.DeviceMake);
                            // A null device or OS type is written as 0, which the merge in
                            // AddOrUpdateMetaData treats as having no value.
                            var value = (metaData.DeviceType != null) ? (uint)metaData.DeviceType : 0u;
                            csv.WriteField(value);
                            value = (metaData.DeviceOsType != null) ? (uint)metaData.DeviceOsType : 0u;
                            csv.WriteField(value);
                            csv.WriteField(metaData.DeviceOsVersion);
                            string broadcastName = metaData.BroadcastName;
                            if (broadcastName == null) broadcastName = string.Empty; // force empty string so csv writes ""
                            csv.WriteField(broadcastName);
                            csv.NextRecord();
                        }
                    }
                }
                Log.Debug("Successfully saved client metadata file: " + _eventDataFileLocation);
            }
            catch (Exception ex)
            {
                Log.Error("Exception saving alias file: " + ex.Cleanse());
            }
        }
        #endregion

        #region IClientMetaDataService

        /// <summary>
        /// Adds or updates the client metadata.
        /// </summary>
        /// <param name="newMetaData">The metadata for this client.</param>
        public void AddOrUpdateMetaData(ClientMetaData newMetaData)
        {
            // Stored and looked up by the shifted value. The record is loaded here first if no
            // earlier call has loaded it.
            lock (_syncBlock)
            {
                if (_metaData == null)
                {
                    LoadMetaData();
                }
            }
            // Computed outside the lock; the dictionary change and the file rewrite below also run
            // outside it.
            ulong macAddress = newMetaData.MacAddress.GetShifted();
            try
            {
                // An ArgumentOutOfRangeException raised during the merge is swallowed below, and
                // the file is still rewritten afterward.
                if (_metaData.ContainsKey(macAddress) == false)
                {   // if this isn't in here, add it
                    // For a new key, the passed object itself is stored with all of its fields.
                    _metaData[macAddress] = newMetaData;
                }
                else
                {
                    ClientMetaData existingMetaData = _metaData[macAddress];
                    // For an existing entry, text fields overwrite when they are non-null, so an
                    // empty alias clears the stored one; numeric fields overwrite only when above
                    // zero.
                    if (newMetaData.Alias != null)
                    {
                        existingMetaData.Alias = newMetaData.Alias;
                    }
                    if (newMetaData.DeviceMake != null)
                    {
                        existingMetaData.DeviceMake = newMetaData.DeviceMake;
                    }
                    uint? tempValue = newMetaData.DeviceType;
                    // This is a lifted comparison: a null DeviceType compares false, so null as
                    // well as 0 keeps the stored value. For example, a stored 3 with a new 0 stays
                    // 3.
                    if (tempValue > 0)
                    {   // don't overwrite existing deviceType with a 0!
                        existingMetaData.DeviceType = newMetaData.DeviceType;
                    }
                    tempValue = newMetaData.DeviceOsType;
                    if (tempValue > 0)
                    {  // don't overwrite a valid type with an invalid type.
                        existingMetaData.DeviceOsType = newMetaData.DeviceOsType;
                    }
                    if (newMetaData.DeviceOsVersion > 0)
                    {
                        existingMetaData.DeviceOsVersion = newMetaData.DeviceOsVersion;
                    }
                    // Unlike alias and make, the broadcast name must be non-empty to replace the
                    // stored one.
                    if (string.IsNullOrEmpty(newMetaData.BroadcastName) == false)
                    {
                        existingMetaData.BroadcastName = newMetaData.BroadcastName;
                    }
                }
            }
            catch (ArgumentOutOfRangeException)
            {
            }
            // update the file
            UpdateMetaData();
        }

        /// <summary>
        /// Returns null for a MAC with no stored entry, and otherwise the cached entry under its
        /// shifted key.
        /// </summary>
        public ClientMetaData GetMetaData(IMacAddress macAddress)
        {
            lock (_syncBlock)
            {
                if (_metaData == null)
                {
                    LoadMetaData();
                }
            }
            ulong confusedMacAddress = macAddress.GetShifted();

            // might throw exception, right now being passed up to client
            if (_metaData.ContainsKey(confusedMacAddress) == false)
                return null;
            // The shift is computed again here and must give the same key that the ContainsKey
            // check above used.
            return _metaData[macAddress.GetShifted()];
        }
        #endregion

        /// <summary>
        /// Follows the same path as OnClientMetadataChanged, so every client-details event merges
        /// its data and rewrites the file.
        /// </summary>
        private void OnClientDetailsChanged(ClientMetaData metaData)
        {
            AddOrUpdateMetaData(metaData);
        }

        /// <summary>
        /// Nothing to release, because each file is opened and closed inside a single method call.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
