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
    Interferer,
    /// <summary>
    /// The three-, four- and five-channel analysis range selectors (the Wi-Fi analysis tips' menu).
    /// </summary>
    Selector3,
    Selector4,
    Selector5
  }
}
