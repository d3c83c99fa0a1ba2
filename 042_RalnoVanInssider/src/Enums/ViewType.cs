namespace RalnoVan.Inssider.Enums
{
    public enum ViewType
    { 
        /// <summary>
        /// Numbering starts at one, so zero matches no view.
        /// </summary>
        Assessment = 1, 
        Networks = 2, 
        Channels = 3, 
        Clients = 4,

        // Names other callers use for the views above
        Network = Networks,
        NetworksView = Networks,
        ChannelsView = Channels,

        // Views the callers name that match none of the above
        Dashboard = 5,
        Legacy = 6
    }
}
