namespace RalnoVan.Interface
{
  /// <summary>
  /// One row of the wireless network table, as the drawers, graphs and legends read it.
  /// </summary>
  public interface IWifiTableRow
  {
  }
}
