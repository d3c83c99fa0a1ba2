namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// How much a selected view shows: a secondary view the basic level, the primary one all.
    /// </summary>
    public enum DetailLevel
    {
        Basic,
        Full
    }
}
