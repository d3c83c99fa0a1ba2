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
        Legacy = 6,

        // Names the network lists (066) use for the views above
        Access_Points = Networks,
        Topology = Networks,
        NetworkView = Networks,
        Stations = Clients,
        AllClients = Clients,
        ClientView = Clients,
        ClientsView = Clients,
        ChannelView = Channels,
        AssessmentView = Assessment,

        // Views the network lists and graphs (066) name that match none of the above
        Wifi = 7,
        Spectrum = 8,
        NetworkGraph = 9,
        Desktop = 10,
        AllTimeView = 11,
        NetworkGraphView = 12,
        BssidDetails = 13,
        Visualizer = 14,
        Select = 15,
        StarredNetwork = 16,
        Wifispydbm = 17,
        Analyzer = 18,
        Inssider = 19,
        Composite = 20,
        RayPort = 21,

        // Names InssiderPro's composer (050) uses for the views above, and a view it names that
        // matches none of them
        Client = Clients,
        Starred = StarredNetwork,
        Energy = 22
    }
}
