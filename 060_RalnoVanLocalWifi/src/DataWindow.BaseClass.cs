using RalnoVan.Model.Interface;
using RalnoVan.Model;
using RalnoVan.WiFi;
using System.Collections.Concurrent;

namespace RalnoVan.Local.Wifi {
  /// <summary>
  /// Adds no members; all behaviour comes from AbstractDataWindow.
  /// </summary>
  public partial class DataWindow : AbstractDataWindow {
  }
}
