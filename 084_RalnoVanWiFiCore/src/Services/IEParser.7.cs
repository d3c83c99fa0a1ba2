using RalnoVan.WiFi.Core.Enums;
using System.Collections.Generic;

namespace RalnoVan.WiFi.Core.Services;

public static partial class IEParser
{
    /// <summary>
    /// Runs once, before any IEParser member is first used, so the table is ready before any entry
    /// is read.
    /// </summary>
    static IEParser()
    {
        // Keys are the TBTT Information field lengths the standard lays out: 1, 2, 5–9, 11–13 and
        // 16; an indexer lookup on any other key throws KeyNotFoundException, so use TryGetValue.
        // Every list starts with Offset and names the fields in the order they appear. The lists
        // are shared and mutable, so callers must not change them.
        RnrTbttFieldsByGroup = new Dictionary<int, List<RNRTBTTFields>>()
        {
            { 1, new List<RNRTBTTFields>() { RNRTBTTFields.Offset } },
            { 2, new List<RNRTBTTFields>() { RNRTBTTFields.Offset, RNRTBTTFields.BssParameters } },
            { 5, new List<RNRTBTTFields>() { RNRTBTTFields.Offset, RNRTBTTFields.ShortSsid } },
            { 6, new List<RNRTBTTFields>() { RNRTBTTFields.Offset, RNRTBTTFields.ShortSsid, RNRTBTTFields.BssParameters } },
            { 7, new List<RNRTBTTFields>() { RNRTBTTFields.Offset, RNRTBTTFields.Bssid } },
            { 8, new List<RNRTBTTFields>() { RNRTBTTFields.Offset, RNRTBTTFields.Bssid, RNRTBTTFields.BssParameters } },
            { 9, new List<RNRTBTTFields>() { RNRTBTTFields.Offset, RNRTBTTFields.Bssid, RNRTBTTFields.BssParameters, RNRTBTTFields.PSD } },
            { 11, new List<RNRTBTTFields>() { RNRTBTTFields.Offset, RNRTBTTFields.Bssid, RNRTBTTFields.ShortSsid } },
            { 12, new List<RNRTBTTFields>() { RNRTBTTFields.Offset, RNRTBTTFields.Bssid, RNRTBTTFields.ShortSsid, RNRTBTTFields.BssParameters } },
            { 13, new List<RNRTBTTFields>() { RNRTBTTFields.Offset, RNRTBTTFields.Bssid, RNRTBTTFields.ShortSsid, RNRTBTTFields.BssParameters, RNRTBTTFields.PSD } },
            { 16, new List<RNRTBTTFields>() { RNRTBTTFields.Offset, RNRTBTTFields.Bssid, RNRTBTTFields.ShortSsid, RNRTBTTFields.BssParameters, RNRTBTTFields.PSD, RNRTBTTFields.MLD } }
        };
    }
}
