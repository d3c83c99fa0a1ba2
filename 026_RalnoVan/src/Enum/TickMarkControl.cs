namespace RalnoVan.Enum
{
  /// <summary>
  /// Controls how tick marks are displayed wrt Canvas.Left.
  /// </summary>
  public enum TickMarkControl
  {
    /// <summary>
    /// None
    /// </summary>
    None,

    /// <summary>
    /// Centered
    /// </summary>
    Centered,

    /// <summary>
    /// Bordering
    /// </summary>
    Bordering
  }
}
