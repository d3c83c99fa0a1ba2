namespace RalnoVan.Inssider.Models.Enums
{
    /// <summary>
    /// Represents the possible sources of a network group type selection.
    /// </summary>
    public enum GroupTypeSelectionSourceType
    {
        /// <summary>
        /// As the first member, ViewMenu is this enum's default value, zero.
        /// </summary>
        ViewMenu,
        Buttons,
    }
}
