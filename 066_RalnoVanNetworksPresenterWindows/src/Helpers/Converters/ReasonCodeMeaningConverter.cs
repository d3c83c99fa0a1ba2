/*
 * Maps numeric reason codes to short descriptive text, which
 * PacketMetaDataToContextualPacketPropertyConverter uses to annotate the REASON CODE row. That
 * converter calls ContainsKey before indexing, so a code missing from the table is shown as the
 * bare number and no KeyNotFoundException reaches the binding.
 */
using System.Collections.Generic;

namespace RalnoVan.NetworksPresenter.Windows.Helpers.Converters
{
    /// <summary>
    /// Holds data only, with no conversion method. Despite its name it does not implement
    /// IValueConverter, so XAML cannot use it as a binding converter; code reads the dictionary
    /// directly.
    /// </summary>
    public static class ReasonCodeMeaningConverter
    {
        /// <summary>
        /// Keys run from 0 to 39, then 45 to 47, then 52 to 66. Codes 40 to 44, 48 to 51, anything
        /// above 66 and negative codes get no text. For example, ReasonCode 4 renders "4
        /// (Disassociated due to inactivity)", while 42 renders "42". The collection initializer
        /// calls Add for each entry, so a repeated key throws during static initialization and the
        /// type then fails on every access. The field is public, static and not readonly, so other
        /// code can replace or edit the table, and that changes every later conversion.
        /// </summary>
        public static Dictionary<int, string> REASON_CODE_MEANING = new Dictionary<int, string>
        {
            { 0, "Reserved" },
            { 1, "Unspecified" },
            { 2, "Previous authentication no longer valid" },
            { 3, "Sending client is leaving ESS" },
            { 4, "Disassociated due to inactivity" },
            { 5, "AP is unable to handle associated clients" },
            { 6, "Class 2 frame from nonauthorized client" },
            { 7, "Class 3 frame from nonauthorized client" },
            { 8, "Disassociated because client is leaving BSSID" },
            { 9, "Client is not authenticated" },
            { 10, "Information in Power Capability is unacceptable" },
            { 11, "Information in Supported Channels is unacceptable" },
            { 12, "Dissasociated due to BSS Transition Management" },
            { 13, "Invalid element" },
            { 14, "Messsage integry code failure" },
            { 15, "4-Way Handshake timeout" },
            { 16, "Group Key Handshake timeout" },
            { 17, "Element in 4-Way Handshake doesn't match" },
            { 18, "Invalid group cipher" },
            { 19, "Invalid pairwise cipher" },
            { 20, "Invalid AKMP" },
            { 21, "Unsupported RSNE version" },
            { 22, "Invalid RSNE capabilities" },
            { 23, "802.1X authentication failed" },
            { 24, "Cipher suite rejected due to policy" },
            { 25, "TDLS peer unreachable" },
            { 26, "TDLS teardown for unspecified reason" },
            { 27, "Session terminated by SSP request" },
            { 28, "Lack of SSP roaming agreement" },
            { 29, "Requested service rejected due to SSP/AKM requirement" },
            { 30, "Requested service not authorized" },
            { 31, "TS deleted due to insufficient QoS bandwidth" },
            { 32, "Unspecified QoS reason" },
            { 33, "QoS AP lacks bandwidth for this QoS client" },
            { 34, "Excessive number of unacknowledged frames" },
            { 35, "Client transmitting outside limits of TXOPs" },
            { 36, "Client leaving the BSS" },
            { 37, "Client doesn't want to use the mechanism" },
            { 38, "Setup required for this mechanism" },
            { 39, "Timeout" },
            { 45, "Client doesn't support requested cipher suite" },
            { 46, "Teardown initiated by DLS peer, or disaassociated due to authorized access limit" },
            { 47, "DLS teardown initiated by AP, or disassociated due to external requirements" },
            { 52, "Mesh peer canceled not due to maximumnumber of peer mesh" },
            { 53, "Mesh peer canceled due to maximumnumber of peer mesh" },
            { 54, "Information violates the Mesh Configuration policy" },
            { 55, "Client receied Mesh Peering Close message" },
            { 56, "Mesh Peering Open message max retries reached" },
            { 57, "Mesh peering confirmTimer has timed out" },
            { 58, "Failed to unwrap the GTK or values don't match" },
            { 59, "Inconsistent mesh parameters between Mesh Peering Management frames" },
            { 60, "Failed Mesh Peering exchange" },
            { 61, "Mesh station doesn't have proxy information for this destination" },
            { 62, "Mesh station doesn't have forwarding information for this destination" },
            { 63, "Next hop in mesh is no longer usable" },
            { 64, "Deauth becasue MAC address already exists in BSS" },
            { 65, "Mesh station performs channel switch for regularly requirements" },
            { 66, "Mesh station performs channel switch for unspecified reason" }
        };
    }
}
