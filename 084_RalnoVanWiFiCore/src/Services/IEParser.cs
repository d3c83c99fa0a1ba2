/*
 * Turns raw information element bytes from beacons and probe responses into a list of elements and
 * routes each element to a per-element parser that writes into an IBssidDetails. Beacon updates
 * are cheap by default: a full parse happens only when the last one is more than five minutes
 * older than the scan or the DS Parameter Set announces a different channel; otherwise only BSS
 * load is refreshed. A full beacon parse stamps the time, updates supported standards, resets the
 * details and then dispatches every element. Probe responses handle a narrower set of elements,
 * and non-transmitted BSSIDs reuse the same dispatch on an element list that is already parsed.
 */
using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Services;

public static partial class IEParser
{
    /// <summary>
    /// Maps a TBTT Information field length, as used in a Reduced Neighbor Report, to the fields
    /// such an entry holds, in the order they appear. The static constructor replaces this first
    /// table with the one the parse uses. Lengths not in the table have no entry, so lookups must
    /// handle a missing key.
    /// </summary>
    private static Dictionary<int, List<RNRTBTTFields>> RnrTbttFieldsByGroup =
        new Dictionary<int, List<RNRTBTTFields>>()
        {
            { 1, new List<RNRTBTTFields> { RNRTBTTFields.TbttInformationOffset } },
            { 2,
                new List<RNRTBTTFields>
                {
                    RNRTBTTFields.TbttInformationOffset, RNRTBTTFields.TbttInformationCount
                }
            },
            { 3,
                new List<RNRTBTTFields>
                {
                    RNRTBTTFields.TbttInformationOffset, RNRTBTTFields.TbttInformationCount,
                    RNRTBTTFields.BssParameters
                }
            },
            { 5,
                new List<RNRTBTTFields>
                {
                    RNRTBTTFields.TbttInformationOffset, RNRTBTTFields.TbttInformationCount,
                    RNRTBTTFields.BssParameters, RNRTBTTFields.ShortSsidIndicator
                }
            },
            { 7,
                new List<RNRTBTTFields>
                {
                    RNRTBTTFields.TbttInformationOffset, RNRTBTTFields.TbttInformationCount,
                    RNRTBTTFields.BssParameters, RNRTBTTFields.ShortSsidIndicator
                }
            },
            { 11,
                new List<RNRTBTTFields>
                {
                    RNRTBTTFields.TbttInformationOffset, RNRTBTTFields.TbttInformationCount,
                    RNRTBTTFields.BssParameters, RNRTBTTFields.ShortSsidIndicator,
                    RNRTBTTFields.BssidIndicator
                }
            },
            { 12,
                new List<RNRTBTTFields>
                {
                    RNRTBTTFields.TbttInformationOffset, RNRTBTTFields.TbttInformationCount,
                    RNRTBTTFields.BssParameters, RNRTBTTFields.ShortSsidIndicator,
                    RNRTBTTFields.BssidIndicator
                }
            },
            { 13,
                new List<RNRTBTTFields>
                {
                    RNRTBTTFields.TbttInformationOffset, RNRTBTTFields.TbttInformationCount,
                    RNRTBTTFields.BssParameters, RNRTBTTFields.ShortSsidIndicator,
                    RNRTBTTFields.BssidIndicator
                }
            },
            { 14,
                new List<RNRTBTTFields>
                {
                    RNRTBTTFields.TbttInformationOffset, RNRTBTTFields.TbttInformationCount,
                    RNRTBTTFields.BssParameters, RNRTBTTFields.ShortSsidIndicator,
                    RNRTBTTFields.BssidIndicator, RNRTBTTFields.TbttBSSidInformationCount
                }
            },
        };

    /// <summary>
    /// Parses all information elements on a bssid if the last parse is older than five minutes
    /// or the announced channel has changed; otherwise only the load element is updated.
    /// </summary>
    public static void UpdateBeaconInformationElements(IBssidDetails bssidDetails,
        byte[] informationElementBytes, DateTime scanTimeStamp)
    {
        // A null details object or null byte array leaves the details untouched and returns with
        // no error.
        if (bssidDetails is null || informationElementBytes is null)
            return;

        var informationElements = ParseInformationElements(informationElementBytes);
        // A null element list also ends the update silently, so nothing is changed, including the
        // parse timestamp.
        if (informationElements == null)
            return;

        // The comparison is strict. With the last parse at t, a scan at t+4 minutes stays on the
        // partial path, a scan at t+6 goes to a full parse, and a scan at exactly t+5 is not
        // strictly later, so it stays partial.
        var parseAllInformationElements =
            bssidDetails.LastInformationElementParseTimeStamp.AddMinutes(5) < scanTimeStamp;
        if (!parseAllInformationElements)
        {
            foreach (var informationElement in informationElements)
            {
                var informationElementId = informationElement.InformationElementId;
                if (informationElementId == InformationElementId.DsParameterSet)
                {
                    // The length check guards the read of index 0. If the stored channel is 6 and
                    // the element announces 11, the flag flips to a full parse.
                    if (informationElement.InformationElementLength == 1 &&
                        informationElement.InformationElementData[0] != bssidDetails.Channel.ChannelNumber)
                    {
                        // The loop keeps running after the flag is set, so a later BSS Load
                        // element is still parsed here even though the full parse below handles it
                        // again.
                        parseAllInformationElements = true;
                    }
                }
                else if (informationElementId == InformationElementId.BssLoad)
                {
                    // Only BSS load is refreshed on the partial path, because it changes from scan
                    // to scan while the other elements are treated as stable for five minutes.
                    ParseBssLoad(bssidDetails, informationElement);
                }
            }
        }

        // The full parse receives the raw bytes, not the list already built, so they are split
        // into elements a second time.
        if (parseAllInformationElements)
            ParseAllBeaconInformationElements(bssidDetails, informationElementBytes, scanTimeStamp);
    }

    /// <summary>
    /// Unlike UpdateBeaconInformationElements, this method does not null-check bssidDetails before
    /// using it.
    /// </summary>
    public static void ParseAllBeaconInformationElements(IBssidDetails bssidDetails,
        byte[] informationElementBytes, DateTime scanTimeStamp)
    {
        var informationElements = ParseInformationElements(informationElementBytes);
        if (informationElements is null)
            return;

        // The timestamp is stored before dispatch, so calls to UpdateBeaconInformationElements in
        // the next five minutes take the partial path.
        bssidDetails.LastInformationElementParseTimeStamp = scanTimeStamp;
        // Supported standards are derived from the element list before the reset.
        // ResetBssidDetails runs just before dispatch, so the per-element parsers write into
        // details it has just reset.
        UpdateSupportedStandards(bssidDetails, GetSupportedStandards(bssidDetails, informationElements));
        ResetBssidDetails(bssidDetails);
        DispatchInformationElements(bssidDetails, informationElements);
    }

    /// <summary>
    /// Shared by the full beacon parse and the non-transmitted BSSID path. Element ids without a
    /// case are ignored, and elements are handled in list order.
    /// </summary>
    private static void DispatchInformationElements(IBssidDetails bssidDetails,
        List<InformationElement> informationElements)
    {
        foreach (var informationElement in informationElements)
        {
            switch (informationElement.InformationElementId)
            {
                case InformationElementId.Ssid:
                    {
                        // Only SSIDs of 1 to 32 bytes set the text. A zero-length SSID or one
                        // longer than 32 bytes is skipped.
                        if (informationElement.InformationElementLength > 0 &&
                            informationElement.InformationElementLength <= 32)
                            SetBssidTextFromElement(bssidDetails, informationElement);
                        break;
                    }
                case InformationElementId.SupportedRates:
                    ParseSupportedRates(bssidDetails, informationElement);
                    break;
                case InformationElementId.DsParameterSet:
                    ParseDsParameterSet(bssidDetails, informationElement);
                    break;
                case InformationElementId.CountryInformation:
                    ParseCountryInformation(bssidDetails, informationElement);
                    break;
                case InformationElementId.BssLoad:
                    ParseBssLoad(bssidDetails, informationElement);
                    break;
                case InformationElementId.PowerConstraint:
                    ParsePowerConstraint(bssidDetails, informationElement);
                    break;
                case InformationElementId.HtCapabilities:
                    ParseHtCapabilities(bssidDetails, informationElement);
                    break;
                case InformationElementId.Rsn:
                    ParseRsn(bssidDetails, informationElement);
                    // The RSN flag is set after ParseRsn whatever that parser extracted, so it
                    // records only that an RSN element was present.
                    bssidDetails.HasRsnInformation = true;
                    break;
                case InformationElementId.ExtendedSupportedRates:
                    ParseExtendedSupportedRates(bssidDetails, informationElement);
                    break;
                case InformationElementId.HtOperation:
                    ParseHtOperation(bssidDetails, informationElement);
                    break;
                case InformationElementId.RmEnabledCapabilities:
                    ParseRmEnabledCapabilities(bssidDetails, informationElement);
                    break;
                case InformationElementId.MultipleBssid:
                    // Multiple BSSID parsing receives the whole element list rather than the
                    // single element. It runs once for each Multiple BSSID element found, with the
                    // same list each time.
                    ParseMultipleBssid(bssidDetails, informationElements);
                    break;
                case InformationElementId.Interworking:
                    ParseInterworking(bssidDetails, informationElement);
                    break;
                case InformationElementId.ExtendedCapabilities:
                    ParseExtendedCapabilities(bssidDetails, informationElement);
                    break;
                case InformationElementId.VhtCapabilities:
                    // The VHT Capabilities parser is band-dependent and reads the band from the
                    // channel as the details hold it when this element is reached.
                    ParseBandCapabilityElement(bssidDetails, informationElement, bssidDetails.Channel.Band);
                    break;
                case InformationElementId.VhtOperation:
                    ParseVhtOperation(bssidDetails, informationElement);
                    break;
                case InformationElementId.TransmitPowerEnvelope:
                    ParseTransmitPowerEnvelope(bssidDetails, informationElement);
                    break;
                case InformationElementId.ReducedNeighborReport:
                    ParseReducedNeighborReport(bssidDetails, informationElement);
                    break;
                case InformationElementId.VendorSpecific:
                    ParseVendorSpecific(bssidDetails, informationElement);
                    break;
                case InformationElementId.Extension:
                    ParseExtension(bssidDetails, informationElement);
                    break;
            }
        }
    }

    /// <summary>
    /// Probe responses update the details in place without setting the parse timestamp, resetting
    /// the details or recomputing supported standards.
    /// </summary>
    public static void ParseProbeResponseInformationElements(IBssidDetails bssidDetails,
        byte[] informationElementBytes)
    {
        var informationElements = ParseInformationElements(informationElementBytes);
        if (informationElements is null)
            return;

        // Only five element kinds are handled here; all others, including SSID and RSN, are left
        // as the beacon parse set them.
        foreach (var informationElement in informationElements)
        {
            switch (informationElement.InformationElementId)
            {
                case InformationElementId.MultipleBssid:
                    ParseMultipleBssid(bssidDetails, informationElements);
                    break;
                case InformationElementId.VhtOperation:
                    ParseVhtOperation(bssidDetails, informationElement);
                    break;
                case InformationElementId.TransmitPowerEnvelope:
                    ParseTransmitPowerEnvelope(bssidDetails, informationElement);
                    break;
                case InformationElementId.ReducedNeighborReport:
                    ParseReducedNeighborReport(bssidDetails, informationElement);
                    break;
                case InformationElementId.Extension:
                    ParseExtension(bssidDetails, informationElement);
                    break;
            }
        }

        // Runs once after every element has been dispatched, so it sees the combined result of all
        // of them.
        UpdateProbeResponseDetails(bssidDetails);
    }

    /// <summary>
    /// Takes an element list that is already parsed, so no byte parsing, timestamp or reset happens
    /// here.
    /// </summary>
    public static void ParseNonTransmittedBssidInformationElements(IBssidDetails nonTransmittedBssid,
        List<InformationElement> informationElements)
    {
        DispatchInformationElements(nonTransmittedBssid, informationElements);

        UpdateNonTransmittedBssidDetails(nonTransmittedBssid);
        // Here supported standards are computed after dispatch and the detail update, the reverse
        // of the beacon path, where they come before the reset and dispatch.
        UpdateSupportedStandards(nonTransmittedBssid,
            GetSupportedStandards(nonTransmittedBssid, informationElements));
    }
}
