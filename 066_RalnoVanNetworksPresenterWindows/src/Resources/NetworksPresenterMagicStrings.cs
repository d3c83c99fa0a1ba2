/*
 * Compile-time constants for the presenter UI: time graph margins and titles, frame type and
 * subtype labels, export labels, toggle and feedback strings, graphing limits, property labels and
 * capture channel band labels. Nested static classes group them, so callers write
 * NetworksPresenterMagicStrings.Graphing.SIGNAL_FLOOR and the like. Because these are const, each
 * value is copied into calling assemblies at compile time, so changing one needs those assemblies
 * rebuilt to see the new value.
 */
using System;

namespace RalnoVan.NetworksPresenter.Windows.Resources
{
    public static class NetworksPresenterMagicStrings {
        #region Time Graph Titles
        /// <summary>
        /// Left and right margins are both 65, so together they take 130 from the horizontal space,
        /// and 25 is kept above the view.
        /// </summary>
        public static class TimeGraphLayout
        {
            public const Int32 TIME_GRAPH_LEFT_AXIS_MARGIN = 65;
            public const Int32 TIME_GRAPH_RIGHT_AXIS_MARGIN = 65;
            public const Int32 TIME_GRAPH_VIEW_TOP_MARGIN = 25;
        }

        /// <summary>
        /// Fixed title text for the time graphs, one string per graph;
        /// ITimeGraphDesignProvider.GetTimeGraphTitle returns a string per TimeGraphsType, and
        /// these are the shown wordings.
        /// </summary>
        public static class TimeGraphTitles
        {
            public const String EVENTS_GRAPH_TITLE = "Events";
            public const String CAPTURE_ADAPTER_CHANNELS_GRAPH_TITLE = "Capture Channels";
            public const String NETWORK_SIGNAL_GRAPH_TITLE = "Network Signal Strength";
            public const String SECONDARY_NETWORK_SIGNAL_GRAPH_TITLE = "Secondary Network Signal Strength";
            public const String AP_SIGNAL_GRAPH_TITLE = "AP Signal Strength";
            public const String CLIENT_SIGNAL_GRAPH_TITLE = "Client Signal Strength";
            public const String SIGNAL_NOISE_RATION_GRAPH_TITLE = "Signal to Noise Ratio";
            public const String NOISE_FLOOR_GRAPH_TITLE = "Noise Floor";
            public const String REQUIREMENTS_GRAPH_TITLE = "Requirements Graph";
            public const String CLIENT_TX_RETRIES_GRAPH_TITLE = "Client Tx Retries";
            public const String AP_TX_RETRIES_GRAPH_TITLE = "AP Tx Retries";
            public const String RETRIES_GRAPH_TITLE = "Retries";
            public const String AP_TX_MCS_GRAPH_TITLE = "AP Tx MCS";
            public const String CLIENT_TX_MCS_GRAPH_TITLE = "Client Tx MCS";
            public const String AP_TX_DATA_RATE_GRAPH_TITLE = "AP Tx Data Rate";
            public const String CLIENT_TX_DATA_RATE_GRAPH_TITLE = "Client Tx Data Rate";
            public const String SPECTRUM_UTILIZATION_GRAPH_TITLE = "Spectrum Utilization";
            public const String AIRTIME_USAGE_GRAPH_TITLE = "Airtime Usage";
            public const String HORIZONTAL_SPECTRUM_WATERFALL_TITLE = "Horizontal Spectrum Waterfall";
            public const String DEVICE_COUNT_GRAPH_TITLE = "Device Count";
        }
        #endregion

        #region Frame Types and SubTypes
        /// <summary>
        /// Labels for individual frame kinds: management, control and data subtypes, action kinds
        /// such as block ack setup and neighbor reports, and the four EAPOL handshake messages.
        /// </summary>
        public static class FrameSubTypeString
        {
            public const String BEACON = "Beacon";
            public const String ASSOCIATION_REQUEST = "Association Request";
            public const String ASSOCIATION_RESPONSE = "Association Response";
            public const String REASSOCIATION_REQUEST = "Reassociation Request";
            public const String REASSOCIATION_RESPONSE = "Reassociation Response";
            public const String DIASSOCIATION = "Disassociation";
            public const String AUTHENTICATION = "Authentication";
            public const String DEAUTHENTICATION = "Deauthentication";
            public const String PROBE_REQUEST = "Probe Request";
            public const String PROBE_RESPONSE = "Probe Response";
            /// <summary>
            /// The Block ACK labels capitalise ACK, while the Add and Delete Block Ack labels below
            /// use Ack; C# string equality is case-sensitive, so the two spellings never compare
            /// equal.
            /// </summary>
            public const String BLOCK_ACK = "Block ACK";
            public const String BLOCK_ACK_REQUEST = "Block ACK Request";
            public const String PS_POLL = "PS-Poll";
            public const String REQUEST_TO_SEND = "RTS";
            public const String CLEAR_TO_SEND = "CTS";
            public const String ACK = "ACK";
            /// <summary>
            /// FrameTypeString.DATA holds the same text, so a type label and a subtype label can be
            /// equal strings; only the owning class tells them apart.
            /// </summary>
            public const String DATA = "Data";
            public const String QOS_DATA = "QoS Data";
            public const String INFERRED_DATA = "Inferred Data";
            public const String QOS_NULL = "QoS Null";
            public const String NULL = "Null";
            public const String CF_END = "CF End";
            public const String BEAMFORMING_SOUNDING_ANNOUNCEMENT = "Beamforming Sounding Announcement";
            public const String ACTION = "Action";
            public const String BEAMFORMING_SOUNDING_REPORT = "Beamforming Sounding Report";
            public const String ADD_BLOCK_ACK_REQUEST = "Add Block Ack Request";
            public const String ADD_BLOCK_ACK_RESPONSE = "Add Block Ack Response";
            public const String DELETE_BLOCK_ACK = "Delete Block Ack";
            public const String NEIGHBOR_REPORT_REQUEST = "Neighbor Report Request";
            public const String NEIGHBOR_REPORT_RESPONSE = "Neighbor Report Response";
            public const String SPECTRUM_TX_POWER_REQUEST = "Spectrum Tx Power Request";
            public const String SPECTRUM_TX_POWER_REPORT = "Spectrum Tx Power Report";
            /// <summary>
            /// The step number 1 to 4 is part of each string, so each handshake message has its own
            /// label.
            /// </summary>
            public const String EAPOL_HANDSHAKE_1 = "EAPOL Handshake #1";
            public const String EAPOL_HANDSHAKE_2 = "EAPOL Handshake #2";
            public const String EAPOL_HANDSHAKE_3 = "EAPOL Handshake #3";
            public const String EAPOL_HANDSHAKE_4 = "EAPOL Handshake #4";
        }

        /// <summary>
        /// Five group labels: Management, Control and Data, which match the member names of
        /// EnvelopeType, plus Extended Network and Neighbors.
        /// </summary>
        public static class FrameTypeString
        {
            public const String MANAGEMENT = "Management";
            public const String CONTROL = "Control";
            public const String DATA = "Data";
            public const String EXTENDED_NETWORK = "Extended Network";
            public const String NEIGHBORS = "Neighbors";
        }
        #endregion

        #region Pcap Save Options
        /// <summary>
        /// Labels for export targets, ending in an ellipsis as commands that open further UI
        /// usually do. One label holds a non-ASCII character, so this file must stay in an encoding
        /// that keeps it, such as UTF-8.
        /// </summary>
        public static class PcapSaveOptionNames {
            public const String Wireshark = "Send to Wireshark...";
            public const String EYEPA = "Send to Eye P.A. 🍺...";
            public const String Omnipeek = "Send to Omnipeek...";
            public const String PCAP = "Save as PCAP...";
        }
        #endregion

        #region Toggle buttons
        /// <summary>
        /// Toggle button settings: a disappear time for toggle options and four lowercase strings
        /// for the on, off, enabled and disabled states.
        /// </summary>
        public static class ToggleButtonConst {
            /// <summary>
            /// 10000 milliseconds is 10 seconds; divide by 1000 before passing it to
            /// TimeSpan.FromSeconds.
            /// </summary>
            public const Int32 TOGGLE_OPTIONS_DISAPPEAR_TIME_MSEC = 10000;
            public const String TOGGLE_ON_STRING = "toggleOn";
            public const String TOGGLE_OFF_STRING = "toggleOff";
            public const String ENABLED_STRING = "enabled";
            public const String DISABLED_STRING = "disabled";
        }
        #endregion

        #region Graphing
        public static class Graphing
        {
            /// <summary>
            /// Signal readings are negative, so a weaker reading such as -105 compares below this
            /// floor of -100.
            /// </summary>
            public const Int32 SIGNAL_FLOOR = -100;
            /// <summary>
            /// As a TimeSpan this is TimeSpan.FromMinutes(10), or 600 seconds.
            /// </summary>
            public const Int32 GRAPH_RANGE_MINUTES = 10;

            /// <summary>
            /// Each of 1, 2 and 3 divides 6, so the six-fold factor is reached from any smaller one
            /// by a whole multiplier: 6 = 1×6 = 2×3 = 3×2.
            /// </summary>
            public const Int32 SCALE_FACTOR_ONE = 1;
            public const Int32 SCALE_FACTOR_TWO = 2;
            public const Int32 SCALE_FACTOR_THREE = 3;
            public const Int32 SCALE_FACTOR_SIX = 6;
            /// <summary>
            /// The f suffix makes this a float, so it joins float arithmetic without a conversion.
            /// </summary>
            public const float FIVE_GHZ_XAXIS_PADDING = 1464f;
        }
        #endregion

        #region Observation Feedback
        /// <summary>
        /// Two lowercase, underscore-joined feedback values; as plain strings they match only the
        /// exact same text.
        /// </summary>
        public static class ObservationFeedback
        {
            public const String HELPFUL = "helpful";
            public const String NOT_HELPFUL = "not_helpful";
        }
        #endregion

        #region Contextual Properties
        /// <summary>
        /// Uppercase property labels; several, such as MCS INDEX and STATUS CODE, contain spaces,
        /// so they serve as display text and cannot be used as identifiers.
        /// </summary>
        public static class ContextualPropertyLabel
        {
            public const String TRANSMITTER = "TRANSMITTER";
            public const String RECEIVER = "RECEIVER";
            public const String RATE = "RATE";
            public const String SIGNAL_STRENGTH = "SIGNAL STRENGTH";
            public const String LENGTH = "LENGTH";
            public const String DURATION = "DURATION";
            public const String MCS_INDEX = "MCS INDEX";
            public const String SSID = "SSID";
            public const String STATUS_CODE = "STATUS CODE";
            public const String REASON_CODE = "REASON CODE";
            public const String CHANNEL_WIDTH = "CHANNEL WIDTH";
            public const String POWER_MANAGEMENT_FLAG = "POWER MANAGEMENT FLAG";
            public const String BSSIDS = "BSSIDS";
        }
        #endregion

        #region Radio Tree Pies
        /// <summary>
        /// Two fixed client names, Other and Aggregated Client, used as client names in the radio
        /// details treepie.
        /// </summary>
        public static class RadioDetailsTreepiePseudoClientName
        {
            public const String OTHER = "Other";
            public const String AGGREGATED_CLIENT = "Aggregated Client";
        }
        #endregion

        #region Capture Channels Graph Labels
        /// <summary>
        /// Band labels: N/A for no channel, the whole 2.4, 5 and 6 GHz bands, three 5 GHz
        /// sub-ranges, and UNII-5 to UNII-8, each tagged as 6 GHz.
        /// </summary>
        public static class CaptueChannelsGraphLabel
        {
            public const String NO_CHANNEL = "N/A";
            public const String TWO_GHZ = "2.4 GHz";
            public const String FIVE_GHZ = "5 GHz";
            public const String LOWER_FIVE_GHZ = "Lower 5 GHz";
            public const String MIDDLE_FIVE_GHZ = "Middle 5 GHz";
            /// <summary>
            /// The constant is named HIGHER but its text reads Upper 5 GHz, so a search by shown
            /// text needs the other word.
            /// </summary>
            public const String HIGHER_FIVE_GHZ = "Upper 5 GHz";
            public const String SIX_GHZ = "6 GHz";
            public const String UNII5 = "UNII-5 (6 GHz)";
            public const String UNII6 = "UNII-6 (6 GHz)";
            public const String UNII7 = "UNII-7 (6 GHz)";
            public const String UNII8 = "UNII-8 (6 GHz)";
        }
        #endregion
    }
}
