/*
 * Keeps a dictionary from a radio MAC address, held as a 64-bit number, to a user-given alias, and
 * mirrors it in a two-column CSV file under the local application data folder. Construction loads
 * the file. When the provider is built with an event aggregator, alias-modified events update the
 * dictionary and rewrite the file only when something changed. Data-source-changed events
 * republish the dictionary for any type other than Playback. Both handlers share the loader's
 * method name and are told apart only by their parameter type.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using RalnoVan.Event;
using System.Diagnostics;

namespace RalnoVan
{
    /// <summary>
    /// This class maintains a database of access point aliases (MAC address to friendly name
    /// mappings) as defined by the user.
    /// </summary>
    public class AccessPointAliasProvider
    {
        #region Private Fields

        /// <summary>
        /// Full path of the CSV file; set on each load and reused by every save.
        /// </summary>
        private string invalidAliasFile;
        /// <summary>
        /// Keyed by the numeric MAC value, so two text spellings of one address end up in a single
        /// entry.
        /// </summary>
        private Dictionary<ulong, String> invalidAlias;
        private readonly IEventAggregator eventAggregatorValue;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Chains to the parameterless constructor first, so the dictionary is loaded before any
        /// subscription can fire; only this overload subscribes to events.
        /// </summary>
        public AccessPointAliasProvider(IEventAggregator ea) : this()
        {
            eventAggregatorValue = ea;
            Subscribe();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AccessPointAliasProvider"/> class.
        /// </summary>
        public AccessPointAliasProvider()
        {
            InitializeAccessPointAliasProvider();
        }

        #endregion Public Constructors

        #region Private Methods

        /// <summary>
        /// Initializes the access point alias provider.
        /// </summary>
        private void InitializeAccessPointAliasProvider()
        {
            String companyName = Application.CompanyName;
            // Prefers a folder whose name has spaces replaced by underscores; if that folder is
            // missing, the raw company name is used whether or not that folder exists.
            String safeCompanyName = companyName.Replace(' ', '_');
            String localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            String folderName = Path.Combine(localAppDataPath, safeCompanyName);

            if (!Directory.Exists(folderName))
            {
                folderName = Path.Combine(localAppDataPath, companyName);
            }
            invalidAliasFile = Path.Combine(folderName, "AccessPointAliases.csv");
            // A new dictionary is made on every call, so with no file present the provider starts
            // empty.
            invalidAlias = new Dictionary<ulong, string>();
            if (File.Exists(invalidAliasFile))
            {
                using (CsvFileReader reader = new CsvFileReader(invalidAliasFile))
                {
                    LoadApAliases(reader);
                }
            }
        }

        private void Subscribe()
        {
            // Overload resolution on the payload type picks the handler: AliasModifiedEventArgs
            // here, DataModelType on the next line.
            eventAggregatorValue.GetEvent<AliasModifiedEvent>().Subscribe(InitializeAccessPointAliasProvider);
            eventAggregatorValue.GetEvent<PlaybackDataSourceChangedEvent>().Subscribe(InitializeAccessPointAliasProvider);
        }

        private void InitializeAccessPointAliasProvider(DataModelType type)
        {
            if (type != DataModelType.Playback)
            {
                // Every source type except Playback gets the current alias collection published; a
                // switch to Playback publishes nothing.
                eventAggregatorValue.GetEvent<NewAliasCollectionEvent>().Publish(new NewAliasCollectionEventArgs(invalidAlias));
            }
        }

        private void InitializeAccessPointAliasProvider(AliasModifiedEventArgs args)
        {
            // A false result means the dictionary did not change, so the file is not rewritten.
            if (!ModifyAlias(args.ItsRadioMacUlong, args.ItsAlias))
            {
                return;
            }
            // SaveApAliases writes a row for every entry, so the writer receives the full set of
            // aliases each time, not just the one that changed.
            using (CsvFileWriter writer = new CsvFileWriter(invalidAliasFile))
            {
                SaveApAliases(writer);
            }
        }

        /// <summary>
        /// Modifies the alias.
        /// </summary>
        /// <param name="radio">The radio.</param>
        /// <param name="alias">The alias.</param>
        public bool ModifyAlias(UInt64 radio, String alias)
        {
            // Outcomes: existing entry with a blank alias is removed (true); existing entry with a
            // different alias is replaced (true); same alias returns false; unknown address with a
            // blank alias returns false; unknown address with text is added (true). For example,
            // "Lobby" stored and a call with "  " removes it.
            String name;
            /* If the AP exists already in the list, and the new alias doesn't make sense, delete
             * the old one, and if the new alias is different from the old one, set the new one. */
            if (invalidAlias.TryGetValue(radio, out name))
            {
                if (String.IsNullOrWhiteSpace(alias))
                {
                    invalidAlias.Remove(radio);
                    return true;
                }
                
                // String.Equals is ordinal and case-sensitive, so replacing "Lobby" with "lobby"
                // counts as a change and triggers a save.
                if (!alias.Equals(name))
                {
                    invalidAlias[radio] = alias;
                    return true;
                }
            }
            else if (!String.IsNullOrWhiteSpace(alias))
            {
                invalidAlias[radio] = alias;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Loads the ap aliases.
        /// </summary>
        /// <param name="reader">The reader.</param>
        public void LoadApAliases(CsvFileReader reader)
        {
            // Clearing first makes a reload replace the earlier entries rather than merge with
            // them.
            invalidAlias.Clear();
            CsvRow row = new CsvRow();
            while (reader.ReadRow(row))
            {
                try
                {
                    // Column 0 holds the MAC text and column 1 the alias. A later row for the same
                    // address overwrites an earlier one.
                    UInt64 radio = new MacAddress(row[0]).ItsUlongRadioValue;
                    invalidAlias[radio] = row[1];
                }
                catch (ArgumentException e)
                {
                    // A row whose address is rejected with ArgumentException is traced and
                    // skipped, so one bad line does not stop the rest from loading.
                    Trace.TraceError("Failed to read access point alias from file. {0}", e.Message);
                }
            }
        }

        /// <summary>
        /// Saves the Ap aliases.
        /// </summary>
        /// <param name="writer">The writer.</param>
        public void SaveApAliases(CsvFileWriter writer)
        {
            foreach (KeyValuePair<UInt64, String> pair in invalidAlias)
            {
                // The numeric key is turned back into text through MacAddress, the reverse of the
                // parse in LoadApAliases, so a saved file can be loaded again.
                String radioString = new MacAddress(pair.Key).ItsRadioStringValue;
                CsvRow row = new CsvRow();
                row.Add(radioString);
                row.Add(pair.Value);
                writer.WriteRow(row);
            }
        }

        #endregion Private Methods
    }
}
