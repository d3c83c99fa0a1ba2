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
        ClientDetails = ClientView + 1
    }
}
