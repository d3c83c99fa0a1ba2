namespace RalnoVan.Inssider.Enums
{
    /// <summary>
    /// DO NOT REORDER - ORDER IS USED TO SAVE THE VALUE INTO PROPERTIES
    /// </summary>
    public enum ClientViewFilters
    {
        /// <summary>
        /// Members are numbered from zero in this order, so appending new filters keeps saved
        /// values readable.
        /// </summary>
        LAN,
        Connected,
        NearbyUnassociated,

        // Names the network lists (066) use for the filters above: the devices found on the
        // local network, the associated clients, the nearby unassociated ones
        NearbyDevices = LAN,
        Associated = Connected,
        Unassociated = NearbyUnassociated,

        // Filters the network lists (066) name that match none of the above
        All = 3,
        MyClients = 4
    }
}
