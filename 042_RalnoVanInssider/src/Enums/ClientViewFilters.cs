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
        NearbyUnassociated
    }
}
