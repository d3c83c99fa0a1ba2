namespace RalnoVan.Enum
{
  public enum RangeSelectorModeEnum
  {
    /// <summary>
    /// None is member 0, so an unset mode defaults to None.
    /// </summary>
    None,
    Cancel,
    Zoom,
    DeviceFinder,
    Interferer
  }
}
