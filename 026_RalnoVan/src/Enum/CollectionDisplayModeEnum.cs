namespace RalnoVan.Enum
{
  /// <summary>
  /// Selects the display mode for flying over canvases.
  /// </summary>
  public enum CollectionDisplayModeEnum
  {
    /// <summary>
    /// All is member 0, so an unset mode is All, not None.
    /// </summary>
    All,
    None,
    Selected
  }
}
