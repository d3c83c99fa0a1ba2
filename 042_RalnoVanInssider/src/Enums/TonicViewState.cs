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
        Client = ClientView
    }
}
