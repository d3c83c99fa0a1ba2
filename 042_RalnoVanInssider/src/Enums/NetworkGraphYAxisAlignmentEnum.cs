namespace RalnoVan.Inssider.Enums
{
    /// <summary>
    /// DO NOT CHANGE THE ORDER OF THE ENUM!
    /// Casting to int is done when reading and saving to JSON in properties.
    /// </summary>
    public enum NetworkGraphYAxisAlignmentEnum
    {
        /// <summary>
        /// Left is zero and Right is one; a saved integer maps back by position.
        /// </summary>
        Left,
        Right,
        AxisCenter,
        AnyGhzBand,
        AxisLeft = Left
    }
}
