namespace RalnoVan.Inssider.Enums
{
    /// <summary>
    /// DO NOT REORDER - ORDER IS USED TO SAVE THE VALUE INTO PROPERTIES
    /// </summary>
    public enum NetworkViewFilters
    {
        /// <summary>
        /// All is zero, so a missing or default saved value means no filtering.
        /// </summary>
        All,
        HideHiddenNetworks,

        // The network list's (066) filter of the networks that are not open
        Secure
    }
}
