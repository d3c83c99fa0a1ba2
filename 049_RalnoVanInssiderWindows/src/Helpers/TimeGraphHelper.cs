/*
 * Maps a view state to the ordered default list of time graph types for that view, and holds one
 * string key per view for time graph lists. Every call builds a fresh list, and a view state with
 * no matching case yields null.
 */
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Windows.Enums;
using System.Collections.Generic;

namespace RalnoVan.Inssider.Windows.Helpers
{
    public static class TimeGraphHelper
    {
        /// <summary>
        /// Each key has a distinct value, so no two views share a key.
        /// </summary>
        public const string ALL_NETWORK_VIEW_TIME_GRAPH_LIST_KEY = "allNetworkViewTimeGraphList";
        public const string ESSID_VIEW_TIME_GRAPH_LIST_KEY = "essidViewTimeGraphList";
        public const string BSSID_VIEW_TIME_GRAPH_LIST_KEY = "bssidViewTimeGraphList";
        public const string CLIENT_VIEW_TIME_GRAPH_LIST_KEY = "clientViewTimeGraphList";
        public const string ALL_CLIENT_VIEW_GRAPH_LIST_KEY = "allClientViewTimeGraphList";
        public const string ALL_CHANNEL_VIEW_GRAPH_LIST_KEY = "allChannelViewTimeGraphList";
        public const string ASSESSMENT_VIEW_TIME_GRAPH_LIST_KEY = "assessmentViewTimeGraphList";

        public static List<TimeGraphsType> GetDeafaultTimeGraphListBasedOnView(TonicViewState tonicViewState)
        {
            // Starts as null, so any state not matched by a case below returns null rather than an
            // empty list, and callers must check for it.
            List<TimeGraphsType> timeGraphsTypeList = null;
            switch (tonicViewState)
            {
                // These three states fall through to one shared list, so Essid, for example,
                // returns NetworkSignalStrength, SecondaryNetworkSignalStrength, DeviceCount in
                // that order.
                case TonicViewState.AllNetworks:
                case TonicViewState.Essid:
                case TonicViewState.Bssid:
                    timeGraphsTypeList = new List<TimeGraphsType>
                    {
                        TimeGraphsType.NetworkSignalStrength,
                        TimeGraphsType.SecondaryNetworkSignalStrength,
                        TimeGraphsType.DeviceCount,
                    };
                    break;
                // Both client list views get DeviceCount alone.
                case TonicViewState.AllClients:
                case TonicViewState.Client:
                    timeGraphsTypeList = new List<TimeGraphsType>
                    {
                        TimeGraphsType.DeviceCount
                    };
                    break;
                // Assessment gets seven graphs, none of them in the network views' list.
                case TonicViewState.Assessment:
                    timeGraphsTypeList = new List<TimeGraphsType>
                    {
                        TimeGraphsType.APSignalStrength,
                        TimeGraphsType.Retries,
                        TimeGraphsType.AirtimeUsage,
                        TimeGraphsType.ClientTxMCS,
                        TimeGraphsType.APTxMCS,
                        TimeGraphsType.APTxDataRate,
                        TimeGraphsType.SpectrumUtilization,
                    };
                    break;
                // Client details gets ten graphs: the assessment set without APSignalStrength,
                // plus ClientSignalStrength, ClientAPSignalStrength, NetworkSignalStrength and
                // SignalNoiseRatio.
                case TonicViewState.ClientDetails:
                    timeGraphsTypeList = new List<TimeGraphsType>
                    {
                        TimeGraphsType.ClientSignalStrength,
                        TimeGraphsType.ClientAPSignalStrength,
                        TimeGraphsType.NetworkSignalStrength,
                        TimeGraphsType.Retries,
                        TimeGraphsType.AirtimeUsage,
                        TimeGraphsType.ClientTxMCS,
                        TimeGraphsType.APTxMCS,
                        TimeGraphsType.APTxDataRate,
                        TimeGraphsType.SpectrumUtilization,
                        TimeGraphsType.SignalNoiseRatio
                    };
                    break;
            }
            // Callers can modify the returned list without affecting later calls.
            return timeGraphsTypeList;
        }
    }
}
