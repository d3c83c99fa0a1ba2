/*
 * Keeps an in-memory table of access-point metadata, keyed by numeric MAC address, and mirrors it
 * to a CSV cache file. The constructor subscribes to the collection-updated event and then fills
 * the table on a background task. That task loads the cache file, falls back to a header-less
 * reader when the header does not match, and merges aliases from a legacy alias file. It then
 * hands every record to the metadata service. Each update event copies the service's dashboard
 * access points into the table and rewrites the file through save_cache, which BssidMetaDataMap
 * also uses to lay out the columns.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using RalnoVan.Cloud.Events;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Models;
using RalnoVan.Cloud.Windows.Service;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Provisioning.Models;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Cloud.Windows.Services
{
	[Export]
	public class AccessPointAliasCacheService
	{
		/// <summary>
		/// Resolved through CacheFileHelper in the constructor; this one file is both read at
		/// startup and rewritten by save_cache.
		/// </summary>
		private const string AP_METADATA_FILE_NAME = "AccessPointMetaData.csv";
		private const string LOAD_EXCEPTION_TEXT = "Exception loading AP MetaData file:";
		private const string SAVE_EXCEPTION_TEXT = "Exception saving AP MetaData file:";

		/// <summary>
		/// The legacy alias file is only read here; it is neither rewritten nor deleted after its
		/// aliases are merged.
		/// </summary>
		private const string LEGACY_APALIAS_FILE_NAME = "AccessPointAlias.csv";
		private const string LOAD_LEGACY_EXCEPTION_TEXT = "Exception loading Legacy Alias file:";

		private readonly IEventAggregator                   itsEventAggregator;
		private readonly IAccessPointMetaDataService        itsAccessPointMetaDataService;
		private readonly User                               itsUser;

		private          string                             itsAccessPointMetaDataCsv;
		private          string                             itsLegacyApAliasCsv;
		/// <summary>
		/// Holds one record per MAC, so duplicate MACs in any source collapse to a single entry.
		/// </summary>
		private          Dictionary<ulong, BssidMetaData>   itsAccessPointMetaData;
		private          bool                               itsHasMetaDataFileFlag;
		private          bool                               itsHasLegacyFileFlag;

		public bool ItsHasMetaDataFileFlag
		{
			get { return itsHasMetaDataFileFlag; }
			private set { itsHasMetaDataFileFlag = value; }
		}

		/// <summary>
		/// Stays false until the background initialize_cache reaches the legacy-file check, even
		/// when the file exists.
		/// </summary>
		public bool ItsHasLegacyFileFlag
		{
			get { return itsHasLegacyFileFlag; }
			private set { itsHasLegacyFileFlag = value; }
		}

		[ImportingConstructor]
		public AccessPointAliasCacheService( IEventAggregator eventAggregator,
		                                     User             user,
		                                     IAccessPointMetaDataService accessPointMetaDataService)
		{
			itsEventAggregator = eventAggregator;
			itsAccessPointMetaDataService = accessPointMetaDataService;

			itsAccessPointMetaDataCsv = CacheFileHelper.GetCacheFilePath(AP_METADATA_FILE_NAME);

			// Checked once here, before the background task starts, so initialize_cache sees the
			// file's state at construction time.
			ItsHasMetaDataFileFlag = File.Exists(itsAccessPointMetaDataCsv);

			itsAccessPointMetaData = new Dictionary<ulong, BssidMetaData>();

			itsUser = user;

			subscribe_to_events();

			// The constructor returns before any file is read, so the table is empty until this
			// task fills it.
			Task.Run(() => initialize_cache());
		}

		private void subscribe_to_events()
		{
			itsEventAggregator.GetEvent<AccessPointAliasCollectionUpdatedEvent>().Subscribe(handle_access_point_meta_data_updated);
		}

		private void initialize_cache()
		{
			if (ItsHasMetaDataFileFlag)
			{
				load_cache();
			}

			// The legacy path is resolved only here, inside the background task, so it stays null
			// until this line runs.
			itsLegacyApAliasCsv = CacheFileHelper.GetCacheFilePath(LEGACY_APALIAS_FILE_NAME);
			ItsHasLegacyFileFlag = File.Exists(itsLegacyApAliasCsv);

			if (ItsHasLegacyFileFlag)
			{
				var count = itsAccessPointMetaData.Count;

				migrate_old_ap_apalias_file();

				// Writes only when the migration added something: 5 loaded records plus 2 new
				// legacy MACs gives 7, which is not 5, so the file is saved; if every legacy MAC
				// was already present the count stays 5 and nothing is written.
				if (itsAccessPointMetaData.Count != count)
				{
					save_cache();
				}
			}

			// Runs after loading and migration so the service receives the merged set, including
			// legacy aliases.
			itsAccessPointMetaDataService.BuildAccessPointMetaData(itsAccessPointMetaData.Values.ToList());
		}

		private void handle_access_point_meta_data_updated(EventArgs args)
		{
			update_cache();
		}

		private void load_cache()
		{
			try
			{
				var configuration = new CsvConfiguration(CultureInfo.InvariantCulture);

				configuration.HasHeaderRecord = true;

				using (var stream = new StreamReader(itsAccessPointMetaDataCsv))
				using (var csv = new CsvReader(stream, configuration))
				{
					// Without the map, the header names would not match the snake_case columns
					// that save_cache writes.
					csv.Context.RegisterClassMap<BssidMetaDataMap>();
					
					// GetRecords reads lazily, so a row that throws during the loop leaves the
					// records read before it in the table.
					var   apData = csv.GetRecords<BssidMetaData>();

					foreach (var ap in apData)
					{
						// When a MAC appears twice, the first row wins and later rows are ignored.
						if (!itsAccessPointMetaData.ContainsKey(ap.ItsMacAddressString.ToMacAddress().ToNumeric()))
						{
							itsAccessPointMetaData.Add(ap.ItsMacAddressString.ToMacAddress().ToNumeric(), ap);
						}
					}
				}
			}
			catch (HeaderValidationException e)
			{
				ErrorLoggingService.LogWarning("{0} Invalid header format, attempting migration: {1}", LOAD_EXCEPTION_TEXT,  e.Message);
				// Re-reads the same file by column position instead of by header name, so the data
				// can still be recovered.
				migrate_prepared_header();
			}
			catch (ArgumentException e)
			{
				ErrorLoggingService.LogError("{0} {1}", LOAD_EXCEPTION_TEXT, e.Message);
			}
			catch (IOException e)
			{
				ErrorLoggingService.LogError("{0} {1}", LOAD_EXCEPTION_TEXT, e.Message);
			}
			catch (UnauthorizedAccessException e)
			{
				ErrorLoggingService.LogError("{0} {1}", LOAD_EXCEPTION_TEXT, e.Message);
			}
			catch (TypeConverterException e)
			{
				ErrorLoggingService.LogError("{0} {1}", LOAD_EXCEPTION_TEXT, e.Message);
			}
		}

		private void migrate_prepared_header()
		{
			ulong macAsNumeric;
			try
			{
				var configuration = new CsvConfiguration(CultureInfo.InvariantCulture);
				configuration.HasHeaderRecord = false;

				using (var stream = new StreamReader(itsAccessPointMetaDataCsv))
				using (var csv = new CsvReader(stream, configuration))
				{
					while (csv.Read())
					{
						// Any failure inside one row drops only that row, and reading continues
						// with the next.
						try
						{
							var macAddressString = csv.GetField<string>(0);
							var aliasString = csv.GetField<string>(1);
							// Files with only two columns still load; the missing broadcast name
							// and vendor become empty strings.
							var broadcastName = csv.TryGetField<string>(2, out var nameString) ? nameString : "";
							var vendor = csv.TryGetField<string>(3, out var vendorString) ? vendorString : "";


							if (macAddressString.ToUlong(out macAsNumeric))
							{
								// Rows whose MAC does not parse, parses to zero, or is already in
								// the table are skipped.
								if (macAsNumeric > 0 && !itsAccessPointMetaData.ContainsKey(macAsNumeric))
								{
									itsAccessPointMetaData.Add(
										macAsNumeric,
										new BssidMetaData
										{
											ItsMacAddressString = macAddressString,
											ItsAlias = aliasString,
											ItsBroadcastName = broadcastName,
											ItsVendor = vendor,
											ItsTeamId = itsUser.ItsSelectedTeam?.GetId() ?? 0
										});
								}
							}

						}
						catch (Exception)
						{
						}
					}
				}

				// The count includes any entries already in the table, and the save rewrites the
				// file in the mapped, headered layout.
				if (itsAccessPointMetaData.Count > 0)
				{
					ErrorLoggingService.LogInfo("Migrated {0} records from old format metadata file", itsAccessPointMetaData.Count);
					save_cache();
				}
			}
			catch (Exception e)
			{
				ErrorLoggingService.LogError("Failed to migrate old format metadata file: {0}", e.Message);
			}
		}


		/// <summary>
		/// Assigns the current team to every record that has no team id yet and writes all records to the metadata file.
		/// </summary>
		private void save_cache()
		{
			var accessPointMetaData = itsAccessPointMetaData.Values.ToList();
			var teamId              = itsUser.ItsSelectedTeam?.GetId() ?? 0;

			// The selected team's id is written into the shared record objects themselves, so the
			// in-memory table changes as well as the file. With no team selected, the id stays 0.
			foreach (var metaData in accessPointMetaData.Where(metaData => metaData.ItsTeamId == 0u))
			{
				metaData.ItsTeamId = teamId;
			}

			try
			{
				var configuration = new CsvConfiguration(CultureInfo.InvariantCulture);
				// StreamWriter truncates the existing file, and the writer emits the header row by
				// default.
				using (var stream = new StreamWriter(itsAccessPointMetaDataCsv))
				using (var csv = new CsvWriter(stream, configuration))
				{
					csv.Context.RegisterClassMap<BssidMetaDataMap>();
					csv.WriteRecords(accessPointMetaData);
				}
			}
			catch (Exception e)
			{
				ErrorLoggingService.LogError("{0} {1}", SAVE_EXCEPTION_TEXT, e.Message);
			}
		}

		private void migrate_old_ap_apalias_file()
		{
			try
			{
				var configuration = new CsvConfiguration(CultureInfo.InvariantCulture);
				configuration.HasHeaderRecord = false;
					
				using (var stream = new StreamReader(itsLegacyApAliasCsv))
				using (var csv = new CsvReader(stream, configuration))
				{
					while (csv.Read())
					{
						// Rows with fewer than two fields are skipped without logging.
						if (csv.TryGetField<string>(0, out var macAddressString))
						{
							if (csv.TryGetField<string>(1, out var aliasString))
							{
								try
								{
									var macAddress = macAddressString.ToMacAddress();
									// Entries already loaded from the metadata file take
									// precedence over the legacy alias for the same MAC.
									if (!itsAccessPointMetaData.ContainsKey(macAddress.ToNumeric()))
									{
										var metaData = BssidMetaData.CreateNewMetaData(macAddress.ToNumeric());
										metaData.ItsAlias = aliasString;
										itsAccessPointMetaData.Add(macAddress.ToNumeric(), metaData);
									}
								}
								catch (ArgumentOutOfRangeException e)
								{
									ErrorLoggingService.LogError("{0} {1}", LOAD_LEGACY_EXCEPTION_TEXT, e.Message);
								}
							}
						}
					}
				}
			}
			catch (ArgumentException e)
			{
				ErrorLoggingService.LogError("{0} {1}", LOAD_LEGACY_EXCEPTION_TEXT, e.Message);
			}
			catch (IOException e)
			{
				ErrorLoggingService.LogError("{0} {1}", LOAD_LEGACY_EXCEPTION_TEXT, e.Message);
			}
		}

		private void update_cache()
		{
			foreach (var ap in itsAccessPointMetaDataService.ItsNightwatchDashboardAccessPoints)
			{
				// A MAC already in the table has its record replaced by the dashboard object; a
				// new MAC is added. Nothing is removed, so entries missing from the dashboard
				// remain.
				var isReassigned = itsAccessPointMetaData.ContainsKey(ap.ItsMacAddressString.ToMacAddress().ToNumeric());
				if (isReassigned == false)
				{
					itsAccessPointMetaData.Add(ap.ItsMacAddressString.ToMacAddress().ToNumeric(), ap);
				}
				else
				{
					itsAccessPointMetaData[ap.ItsMacAddressString.ToMacAddress().ToNumeric()] = ap;
				}
			}

			// Every update event rewrites the whole file.
			save_cache();
		}
	}

	public class BssidMetaDataMap : ClassMap<BssidMetaData>
	{
		public BssidMetaDataMap()
		{
			// Index fixes the column order when writing; Name supplies the headers that load_cache
			// checks when reading, so renaming one breaks reading of existing files.
			Map(m => m.ItsTeamId).Index(0).Name("team_id");
			Map(m => m.ItsMacAddressString).Index(1).Name("mac_address");
			Map(m => m.ItsAlias).Index(2).Name("alias");
			Map(m => m.ItsBroadcastName).Index(3).Name("broadcast_name");
			Map(m => m.ItsVendor).Index(4).Name("vendor");
			Map(m => m.ItsModel).Index(5).Name("model");
			Map(m => m.ItsHasSentSignatureToCloudFlag).Index(6).Name("signature_sent");
		}
	}
}
