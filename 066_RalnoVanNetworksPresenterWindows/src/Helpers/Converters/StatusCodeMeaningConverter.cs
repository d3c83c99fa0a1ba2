/*
 * Maps numeric status codes to short text for the STATUS CODE row built by
 * PacketMetaDataToContextualPacketPropertyConverter. When a key is present, that converter appends
 * the text in parentheses after the number. The row is added whenever StatusCode has a value, so
 * code 0 also appears, as "0 (Successful)".
 */
using System.Collections.Generic;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    /// <summary>
    /// A static class with one data field and no conversion method. It is not an IValueConverter,
    /// so callers index the dictionary directly rather than binding through it.
    /// </summary>
    public static class StatusCodeMeaningConverter
    {
        /// <summary>
        /// Keys are not contiguous. Codes 4, 8, 9, 36, 66, 69 to 71, 83 to 91, 96 to 99 and
        /// anything above 102 are absent and render as the bare number; for example 70 renders
        /// "70". Code 30 renders "30 (Refused temporarily, try again later)". Code 92 renders "92
        /// ((Re)association refused for external reason)" with nested parentheses, because its text
        /// already starts with one. A duplicated key makes Add throw during static initialization,
        /// which breaks every access to the type. The field is not readonly, so reassigning or
        /// editing it changes all later conversions.
        /// </summary>
        public static Dictionary<int, string> STATUS_CODE_MEANING = new Dictionary<int, string>
        {
            { 0, "Successful" },
            { 1, "Unspecified failure" },
            { 2, "TDLS wakeup schedule rejected, alternate provided" },
            { 3, "TDLS wakeup schedule rejected" },
            { 5, "Security disabled" },
            { 6, "Unacceptable lifetime" },
            { 7, "Not in same BSS" },
            { 10, "Cannot support all capabilities in Capability Information field" },
            { 11, "Reassociation denied, cannot confirm association exists" },
            { 12, "Association denied for reason outside this scope" },
            { 13, "Specified authentication algorithm not supported" },
            { 14, "Authentication transaction sequence number out of sequence" },
            { 15, "Challenge failure" },
            { 16, "Timeout waiting for next frame in sequence" },
            { 17, "AP unable to handle additional clients" },
            { 18, "Client doesn't support all basic rates" },
            { 19, "Client doesn't support short preamble option" },
            { 20, "Client doesn't support the PBCC modulation option" },
            { 21, "Client doesn't support the Channel Agility option" },
            { 22, "Spectrum Management capability is required" },
            { 23, "Unacceptable Power Capability information" },
            { 24, "Unacceptable Supported Channels information" },
            { 25, "Client doesn't support the Short Slot Time option" },
            { 26, "Client doesn't support the DSSS-OFDM option" },
            { 27, "Client doesn't support HT features" },
            { 28, "R0KH unreachable" },
            { 29, "Client doesn't support requested phased coexistence operation (PCO) transition time" },
            { 30, "Refused temporarily, try again later" },
            { 31, "Robust management frame policy violation" },
            { 32, "Unspecified, QoS-related failure" },
            { 33, "QoS AP has insufficient bandwidth for another QoS Client" },
            { 34, "Excessive frame loss rates and/or poor conditions" },
            { 35, "Client doesn't support the QoS facility" },
            { 37, "Request has been denied" },
            { 38, "One or more invalid parameters" },
            { 39, "TS rejected, suggested TSPEC provided" },
            { 40, "Invalid element" },
            { 41, "Invalid group cipher" },
            { 42, "Invalid pairwise cipher" },
            { 43, "Invalid AKMP" },
            { 44, "Unsupported RSNE version" },
            { 45, "Invalid RSNE capabilities" },
            { 46, "Cipher suite rejected because of security policy" },
            { 47, "TS not created, try again after TS Delay" },
            { 48, "Direct link not allowed by policy" },
            { 49, "Destination client not present in BSS" },
            { 50, "Destination client is not a QoS client" },
            { 51, "Listern Interval is too large" },
            { 52, "Invalid FT Action frame count" },
            { 53, "Invalid pairwise master key identifier (PMKID)" },
            { 54, "Invalid MDE" },
            { 55, "Invalid FTE" },
            { 56, "Requested TCLAS not supported by AP" },
            { 57, "Insufficient TCLAS to satisfy request" },
            { 58, "TS not created, suggest client transition to other BSS" },
            { 59, "GAS Advertisement Protocol not supported." },
            { 60, "No outstanding GAS request" },
            { 61, "GAS Response not received from Advertisement Server" },
            { 62, "Client timeout waiting for GAS Query Response" },
            { 63, "GAS Response is larger than query response length limit" },
            { 64, "Home network does not support request" },
            { 65, "Advertisement Server is not reachable" },
            { 67, "Refused due to permissions received via SSPN" },
            { 68, "AP does not support unauthenticated access" },
            { 72, "Invalid contents of RSNE" },
            { 73, "U-APSD Coexistence is not supported" },
            { 74, "Requested U-APSD Coexistence mode is not supported" },
            { 75, "Requested Interval/DUreation cannot be supported with U-APSD Coexistence" },
            { 76, "Anti-Clogging Token is required" },
            { 77, "Offered finite cyclic group is not supported" },
            { 78, "Station could not find alternative TBTT" },
            { 79, "Transmission failure" },
            { 80, "Requested TCLAS not supported" },
            { 81, "TCLAS resources exhausted" },
            { 82, "Rejected with suggested BSS Transition" },
            { 92, "(Re)association refused for external reason" },
            { 93, "(Re)association refused becasue of memory limits" },
            { 94, "Emergency services are not supported by AP" },
            { 95, "GAS auery response not yet received" },
            { 100, "Reservation conflict" },
            { 101, "MAF limit exceeded" },
            { 102, "MCCA track limit exceeded" }
        };
    }
}
