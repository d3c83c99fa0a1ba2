/*
 * Stores access point metadata as a headerless CSV file in a cache directory, one row per BSSID.
 * The constructor creates the directory and fixes the file path, LoadMetaDataFile turns rows back
 * into BssidMetaData objects, and SaveMetaDataFile rewrites the file from a sequence. Both use the
 * column order BSSID, alias, SSID, model, then an optional vendor. Both log to the console and
 * catch exceptions instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;
using RalnoVan.Cloud.Models;

namespace RalnoVan.Cloud.Services;

public class ApMetaDataFileCacheService
{
    private const string cFileName = "AccessPointMetaData.csv";
    private readonly string mCSVFilePath;
    /// <summary>
    /// Creating the directory here lets load and save rely only on the combined path.
    /// </summary>
    public ApMetaDataFileCacheService(string cacheDirectory)
    {
        _ = Directory.CreateDirectory(cacheDirectory);
        mCSVFilePath = Path.Combine(cacheDirectory, cFileName);
    }

    /// <summary>
    /// An absent file gives an empty list, and if reading throws, the rows parsed before the error
    /// are still returned.
    /// </summary>
    public List<BssidMetaData> LoadMetaDataFile()
    {
        var metaDataList = new List<BssidMetaData>();
        try
        {
            if (!File.Exists(mCSVFilePath))
            {
                Console.WriteLine($"Metadata file - {mCSVFilePath} - not found");
                return metaDataList;
            }
            else
            {
                using var reader = new StreamReader(mCSVFilePath);
                // Reading without a header matches the saved layout, and MissingFieldFound = null
                // lets four-field rows with no vendor load without throwing.
                using var csv = new CsvReader(reader, new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
                {
                    HasHeaderRecord = false,
                    MissingFieldFound = null
                });
                while (csv.Read())
                {

                    // If the first column does not parse as a ulong, the row is skipped below.
                    var hasBssid = csv.TryGetField<ulong>(0, out var bssid);
                    var hasAlias = csv.TryGetField<string>(1, out var alias);
                    var hasSSID = csv.TryGetField<string>(2, out var ssid);
                    var hasModel = csv.TryGetField<string>(3, out var model);
                    _ = csv.TryGetField<string>(4, out var vendor);

                    if (hasBssid)
                    {
                        if (!hasAlias) alias = string.Empty;
                        if (!hasSSID) ssid = string.Empty;
                        if (!hasModel) model = string.Empty;
                        metaDataList.Add(new(bssid)
                        {
                            Alias = alias,
                            Model = model,
                            SSID = ssid,
                            Vendor = vendor
                        });
                    }

                }
            }

            Console.WriteLine($"Metadata file - {mCSVFilePath} - loaded successfully");
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"Error load metadata - error - {e.Message}");
        }
        return metaDataList;
    }

    public void SaveMetaDataFile(IEnumerable<BssidMetaData> metaDataList)
    {
        try
        {
            // The directory is created again so a save still works if it was removed after
            // construction.
            _ = Directory.CreateDirectory(Path.GetDirectoryName(mCSVFilePath));

            // StreamWriter replaces any existing file, so the sequence passed in becomes the whole
            // cache.
            using var writer = new StreamWriter(mCSVFilePath);
            using var csvWriter = new CsvWriter(writer, new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture));

            foreach (var metadata in metaDataList)
            {
                // Fields are written one by one with no header row, matching the headerless layout
                // that Load expects.
                csvWriter.WriteField(metadata.BSSID);
                csvWriter.WriteField(metadata.Alias);
                csvWriter.WriteField(metadata.SSID);
                csvWriter.WriteField(metadata.Model);
                // A null or empty vendor gives a four-field row, which Load accepts.
                if (!string.IsNullOrEmpty(metadata.Vendor))
                {
                    csvWriter.WriteField(metadata.Vendor);
                }
                csvWriter.NextRecord();
            }

            Console.WriteLine($"Metadata file - {mCSVFilePath} - saved successfully");
        }
        catch (Exception e)
        {
            Console.Error.WriteLine($"Error saving metadata - error - {e.Message}");
        }
    }
}
