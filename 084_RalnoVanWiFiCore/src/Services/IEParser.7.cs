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
        // Keys are sparse: only 0, 5, 8–12, 14–16 and 19 exist, so an indexer lookup on any other
        // key throws KeyNotFoundException; use TryGetValue. Every list starts with BSSIDPresent,
        // and each later key adds fields in the same order. The lists are shared and mutable, so
        // callers must not change them.
        RnrTbttFieldsByGroup = new Dictionary<int, List<RNRTBTTFields>>()
        {
            { 0, new List<RNRTBTTFields>() { RNRTBTTFields.BSSIDPresent } },
            { 5, new List<RNRTBTTFields>() { RNRTBTTFields.BSSIDPresent, RNRTBTTFields.MediumStatusPresent } },
            { 8, new List<RNRTBTTFields>() { RNRTBTTFields.BSSIDPresent, RNRTBTTFields.PSD20MHzPresent } },
            { 9, new List<RNRTBTTFields>() { RNRTBTTFields.BSSIDPresent, RNRTBTTFields.PSD20MHzPresent, RNRTBTTFields.MediumStatusPresent }},
            { 10, new List<RNRTBTTFields>() { RNRTBTTFields.BSSIDPresent, RNRTBTTFields.NasSSIDPresent }},
            { 11, new List<RNRTBTTFields>() { RNRTBTTFields.BSSIDPresent, RNRTBTTFields.NasSSIDPresent, RNRTBTTFields.MediumStatusPresent}},
            { 12, new List<RNRTBTTFields>() { RNRTBTTFields.BSSIDPresent, RNRTBTTFields.NasSSIDPresent, RNRTBTTFields.MediumStatusPresent, RNRTBTTFields.UnsolProbeResponseActive }},
            { 14, new List<RNRTBTTFields>() { RNRTBTTFields.BSSIDPresent, RNRTBTTFields.NasSSIDPresent, RNRTBTTFields.PSD20MHzPresent }},
            { 15, new List<RNRTBTTFields>() { RNRTBTTFields.BSSIDPresent, RNRTBTTFields.NasSSIDPresent, RNRTBTTFields.PSD20MHzPresent, RNRTBTTFields.MediumStatusPresent } },
            { 16, new List<RNRTBTTFields>() { RNRTBTTFields.BSSIDPresent, RNRTBTTFields.NasSSIDPresent, RNRTBTTFields.PSD20MHzPresent, RNRTBTTFields.MediumStatusPresent, RNRTBTTFields.UnsolProbeResponseActive } },
            { 19, new List<RNRTBTTFields>() { RNRTBTTFields.BSSIDPresent, RNRTBTTFields.NasSSIDPresent, RNRTBTTFields.PSD20MHzPresent, RNRTBTTFields.MediumStatusPresent, RNRTBTTFields.UnsolProbeResponseActive, RNRTBTTFields.CoLocatedAp }}
        };
    }
}
