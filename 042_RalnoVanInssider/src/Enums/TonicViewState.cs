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

        // The graphs' (066) names for the views above: the channel, network and client lists, a
        // network's details, an access point's details
        ChannelView = AllChannelsView,
        NetworkView = AllNetworkView,
        ClientDeviceView = AllClientsView,
        Network = EssidView,
        Access = BssidView,

        // The event graph's (066) views that match none of the above
        Global = 8,
        Inssider = 9,
        Composite = 10,
        Sensor = 11
    }
}
