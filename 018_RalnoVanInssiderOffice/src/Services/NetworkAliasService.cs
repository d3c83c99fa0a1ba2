using System.Collections.Generic;
using CsvHelper;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.WiFi.Interfaces;
using System.ComponentModel.Composition;
using System;
using System.Globalization;
using System.IO;
using CsvHelper.Configuration;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Inssider.Office.Services
{
    /// <summary>
    /// Aliases are keyed by a 64-bit number, so two access points with the same key share one
    /// alias.
    /// </summary>
    [Export]
    public class NetworkAliasService
    {
        private string _itsAliasPath;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Prefixes for log messages written when reading or writing the alias file fails.
        /// </summary>
        private const string ExceptionSavingAlias = "Exception saving alias file:";
        private const string ExceptionLoadingAlias = "Exception loading alias file:";
        private const string ApAliasString = "ApAlias";
        private Dictionary<ulong, string> _itsApAliases;

        public Dictionary<ulong, string> ItsApAliases
        {
            get
            {
                return _itsApAliases;
            }
            // Only this class can replace the whole dictionary, but callers can still add or
            // remove entries through the getter.
            private set
            {
                _itsApAliases = value;
            }
        }

        /// <summary>
        /// Loads the alias file kept with the program's data files (one row a radio: its address, its alias; the
        /// legacy alias file the cloud services take over), hands the aliases to the alias provider, and saves each
        /// alias the user edits.
        /// </summary>
        [ImportingConstructor]
        public NetworkAliasService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _itsAliasPath = FileSystemService.GetFullDataFilePath(ApAliasString);
            ItsApAliases = new Dictionary<ulong, string>();
            LoadAliases();
            _eventAggregator.GetEvent<NewAliasCollectionEvent>().Publish(new NewAliasCollectionEventArgs(new Dictionary<ulong, string>(ItsApAliases)));
            _eventAggregator.GetEvent<AliasModifiedEvent>().Subscribe(OnAliasModified, true);
        }

        private void LoadAliases()
        {
            if (!File.Exists(_itsAliasPath))
            {
                return;
            }

            try
            {
                using (var reader = new CsvReader(File.OpenText(_itsAliasPath), new CsvConfiguration(CultureInfo.InvariantCulture) { HasHeaderRecord = false }))
                {
                    while (reader.Read())
                    {
                        // A radio's address may be written with X for the digit its BSSIDs vary.
                        ItsApAliases[new MacAddress(reader.GetField(0).Replace("X", "0")).ItsUlongRadioValue] = reader.GetField(1);
                    }
                }
            }
            catch (Exception e)
            {
                GlobalLogger.Log.Error(ExceptionLoadingAlias + " " + e.Message);
            }
        }

        /// <summary>
        /// A blank alias removes the radio's alias, as the alias provider does; the file is written again.
        /// </summary>
        private void OnAliasModified(AliasModifiedEventArgs args)
        {
            if (string.IsNullOrWhiteSpace(args.ItsAlias))
            {
                ItsApAliases.Remove(args.ItsRadioMacUlong);
            }
            else
            {
                ItsApAliases[args.ItsRadioMacUlong] = args.ItsAlias;
            }

            try
            {
                using (var writer = new CsvWriter(new StreamWriter(_itsAliasPath), CultureInfo.InvariantCulture))
                {
                    foreach (KeyValuePair<ulong, string> alias in ItsApAliases)
                    {
                        writer.WriteField(new MacAddress(alias.Key).ItsRadioStringValue);
                        writer.WriteField(alias.Value);
                        writer.NextRecord();
                    }
                }
            }
            catch (Exception e)
            {
                GlobalLogger.Log.Error(ExceptionSavingAlias + " " + e.Message);
            }
        }
    }
}
