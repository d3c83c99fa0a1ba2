namespace RalnoVan.Model.WiFi
{
    /// <summary>
    /// Dottiness of masks
    /// </summary>
    public enum DashType
    {
        /// <summary>
        /// Members run from sparsest to continuous line style; reordering changes their implicit
        /// integer values.
        /// </summary>
        Dot,
        Dash,
        Solid
    }
}
