namespace RalnoVan.Inssider.Enums
{
    public enum TonicViewState
    {
        /// <summary>
        /// Zero is None, so an unset state means no view.
        /// </summary>
        None,
        AssessmentView,
        AllChannelsView,
        AllClientsView,
        AllNetworkView,
        EssidView,
        BssidView,
        ClientView,
        ESSID = EssidView,
        BSSID = BssidView,
        Client = ClientView,
        // Names the time graph defaults (049 TimeGraphHelper) use.
        Assessment = AssessmentView,
        AllClients = AllClientsView,
        AllNetworks = AllNetworkView,
        Essid = EssidView,
        Bssid = BssidView,
        /// <summary>
        /// The details of one client, a view of its own beside the client view (049 TimeGraphHelper
        /// gives it its own time graphs).
        /// </summary>
        ClientDetails = ClientView + 1,

        // The graphs' (066) names for the views above: the channel, network and client lists, a
        // network's details, an access point's details
        ChannelView = AllChannelsView,
        NetworkView = AllNetworkView,
        ClientDeviceView = AllClientsView,
        Network = EssidView,
        Access = BssidView,

        // The event graph's (066) views that match none of the above
        Global = ClientDetails + 1,
        Inssider = ClientDetails + 2,
        Composite = ClientDetails + 3,
        Sensor = ClientDetails + 4,

        // The spectrum screens' states the view-state event filter (TonicViewStateWiFiEventsProvider) names, of
        // another version of the screens; no built view passes them
        SpectrumViewOpenHome = ClientDetails + 5,
        SpectrumViewOpenNetworks = ClientDetails + 6,
        SpectrumViewOpenSurvey = ClientDetails + 7,
        SpectrumViewOpenChannel = ClientDetails + 8,
        SpectrumViewOpenClientDetails = ClientDetails + 9,
        SpectrumViewOpenBssidDetails = ClientDetails + 10,
        SpectrumViewOpenEssidDetails = ClientDetails + 11
    }
}
