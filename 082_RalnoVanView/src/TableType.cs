namespace RalnoVan.View
{
    /// <summary>
    /// Selects which table the display shows; None means no table.
    /// </summary>
    public enum TableType
    {
        None,
        Network,
        Channel,
        NETWORKS = Network // the oldest networks table's name
    }
}
