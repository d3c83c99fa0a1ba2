/*
 * Reads a header-less legacy CSV of MAC and alias pairs into a dictionary keyed by numeric MAC.
 * The constructor records whether the file exists, and GetLegacyApAliases checks again on every
 * call before parsing it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;
using CsvHelper.TypeConversion;
using RalnoVan.Cloud.Interfaces;
using RalnoVan.Cloud.Windows.Service;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Cloud.Windows.Services
{
	[Export]
	[Export(typeof(ILegacyApAliasService))]
	public class LegacyApAliasService : ILegacyApAliasService
	{
		private string itsApAliasCsv;
		/// <summary>
		/// The name has no extension, unlike the other cache file names.
		/// </summary>
		private const string FILE_NAME = "ApAlias";

		private const string LOAD_EXCEPTION_TEXT = "Exception loading Legacy ApAlias file";

		private readonly bool                       itsHasLegacyAliasFileFlag;
		/// <summary>
		/// Reflects the file's existence at construction time only; GetLegacyApAliases does its own
		/// check.
		/// </summary>
		public  bool ItsHasLegacyAliasFileFlag => itsHasLegacyAliasFileFlag;

		private Dictionary<ulong, string> itsLegacyAliasMapper;


		[ImportingConstructor]
		public LegacyApAliasService()
		{
			itsApAliasCsv = CacheFileHelper.GetCacheFilePath(FILE_NAME);
			itsHasLegacyAliasFileFlag = File.Exists(itsApAliasCsv);
			itsLegacyAliasMapper = new Dictionary<ulong, string>();
		}

		/// <summary>
		/// Converts the legacy ApAlias file to a Dictionary of aliases (Key = Mac Address, Value = Alias)
		/// </summary>
		public Dictionary<ulong, string> GetLegacyApAliases()
		{
			itsLegacyAliasMapper = new Dictionary<ulong, string>();
			try
			{
				var fileExists = File.Exists(itsApAliasCsv);

				if (fileExists == false)
				{
					// Returns a separate empty dictionary; the field keeps the fresh empty one
					// assigned above.
					return new Dictionary<ulong, string>();
				}

				var configuration = new CsvConfiguration(CultureInfo.InvariantCulture);
				configuration.HasHeaderRecord = false;
					
				using (var stream = new StreamReader(itsApAliasCsv))
				using (var csv = new CsvReader(stream, configuration))
				{
					while (csv.Read())
					{
						if (csv.TryGetField<string>(0, out var macAddressString))
						{
							if (csv.TryGetField<string>(1, out var aliasString))
							{
								try
								{
									// Every uppercase X becomes 0 before parsing, so "XX" reads as
									// "00"; a lowercase x is left unchanged.
									var macAddress = macAddressString.Replace("X", "0").ToMacAddress();
									// A repeated MAC makes Add throw ArgumentException, which the
									// outer catch handles, so reading stops there and the caller
									// gets only the rows read before the duplicate.
									itsLegacyAliasMapper.Add(macAddress.ToNumeric(), aliasString);
								}
								catch (ArgumentOutOfRangeException e)
								{
									ErrorLoggingService.LogError("{0} {1}", LOAD_EXCEPTION_TEXT, e.Message);
								}
							}
						}
					}
				}
			}
			catch (ArgumentException e)
			{
				ErrorLoggingService.LogError("{0} {1}", LOAD_EXCEPTION_TEXT, e.Message);
			}
			catch (IOException e)
			{
				ErrorLoggingService.LogError("{0} {1}", LOAD_EXCEPTION_TEXT, e.Message);
			}

			// A new dictionary instance is built and returned on every call.
			return itsLegacyAliasMapper;
		}
	}
}
